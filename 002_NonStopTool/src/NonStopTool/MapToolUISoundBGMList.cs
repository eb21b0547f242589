/*
 * List box of BGM file names that raises OnSelectBGM with the picked item's label text, then
 * closes. SetSelectEvent keeps at most one handler registered through it, removing the previous
 * one before adding the new one.
 */
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUISoundBGMList : UIListBase
    {
        public event NonStopEventListenerStringParam OnSelectBGM;

        private NonStopEventListenerStringParam m_selectEvent;
        public void SetSelectEvent(NonStopEventListenerStringParam selectEvent)
        {
            if (m_selectEvent != null)
            {
                OnSelectBGM -= m_selectEvent;
            }

            m_selectEvent = selectEvent;

            OnSelectBGM += selectEvent;
        }

        public override void SelectItem()
        {
            UIListItemBase obj = GetItem(m_nSelectItemIndex);

            OnSelectBGM(obj.m_NameLabel.text);

            ShowListBox(false);
        }
    }
}
