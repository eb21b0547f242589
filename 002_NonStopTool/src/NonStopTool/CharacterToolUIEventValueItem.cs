/*
 * One input row of the event viewer. SetEventValue fills the field and stores the owner viewer and
 * an optional list of choices. OnListVIew asks the owner to show or hide that list for this row,
 * and does nothing when no choices were given.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUIEventValueItem : UIListItemBase
    {
        public UIInput m_EventValue;

        private CharacterToolUIEventViewer m_Owner;
        private List<string> m_listItems;

        public void SetEventValue(string strValue, CharacterToolUIEventViewer owner, List<string> listItems = null)
        {
            // The null check lets rows without a single input field, such as the Vector3 row,
            // reuse this setter.
            if (m_EventValue != null)
            {
                m_EventValue.value = strValue;
            }

            m_Owner = owner;
            m_listItems = listItems;
        }

        public void OnListVIew()
        {
            if (m_listItems == null)
            {
                return;
            }

            m_Owner.ShowHideListBoxEventItems(this, m_listItems);
        }
    }
}
