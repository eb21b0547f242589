/*
 * List base that copies the selected item's name label into an optional input field whenever an
 * item is selected by index.
 */
using UnityEngine;

namespace NonStopTool
{
    public class ToolUIListBase : UIListBase
    {
        public UIInput  m_Input;
        public override void Init()
        {
            base.Init();
        }

        public override UIListItemBase SelectItemByIndex(int nIndex)
        {
            UIListItemBase item     = base.SelectItemByIndex(nIndex);
            // Skipped when no item is found at the index or no input field is assigned.
            if(item != null && m_Input != null)
            {
                m_Input.value       = item.m_NameLabel.text;
            }

            return item;
        }
    }
}
