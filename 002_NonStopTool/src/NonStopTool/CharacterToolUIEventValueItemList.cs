/*
 * Drop-down of choices for one value row. Picking an item copies its label into the input of the
 * row set by SetEventValueItem and hides the box. Nothing is copied until a row has been set.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIEventValueItemList : CharacterToolUIListBase
    {
        CharacterToolUIEventValueItem m_EventValueItem;

        public override void Init(CharacterToolUIManager ui)
        {
            base.Init(ui);
        }

        public override UIListItemBase SelectItemByIndex(int nIndex)
        {
            // Items must be CharacterToolUIEventInfoItem; any other item type makes this cast
            // throw InvalidCastException.
            CharacterToolUIEventInfoItem listItem = (CharacterToolUIEventInfoItem)base.SelectItemByIndex(nIndex);

            if(listItem != null && m_EventValueItem != null)
            {
                m_EventValueItem.m_EventValue.value = listItem.m_NameLabel.text;
                ShowListBox( false );
            }

            return null;
        }

        public void SetEventValueItem(CharacterToolUIEventValueItem eventValue)
        {
            m_EventValueItem = eventValue;
        }
    }
}
