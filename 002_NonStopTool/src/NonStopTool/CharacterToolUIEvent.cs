/*
 * One event marker on the time bar. SetData binds the AniEventInfo and three callbacks from the
 * owning control. A click reports selection, a drag reports its horizontal delta, and while the
 * marker is selected, pressing Delete reports deletion. SetSelect shows selection by swapping the
 * icon sprite.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIEvent : MonoBehaviour
    {
        public UISprite m_Icon;

        private AniEventInfo m_EventInfo;
        private bool m_bSelect;

        private NonStopEventListenerfloatParam OnEventMove;
        private NonStopEventListenerCharacterToolUIEventParam OnEventSelect;
        private NonStopEventListenerCharacterToolUIEventParam OnEventDelete;

        public void SetData(AniEventInfo eventInfo, NonStopEventListenerCharacterToolUIEventParam eventSelect, NonStopEventListenerfloatParam eventMove, NonStopEventListenerCharacterToolUIEventParam eventDelete)
        {
            OnEventSelect = eventSelect;
            OnEventMove = eventMove;
            OnEventDelete = eventDelete;

            m_EventInfo = eventInfo;
        }

        void Update()
        {
            UpdateKey();
        }

        public void SetSelect(bool bSelect)
        {
            m_bSelect = bSelect;

            if(m_bSelect == true)
            {
                RUITools.SetSprite(m_Icon, "tool_icon_mark_b", false);
            }
            else
            {
                RUITools.SetSprite(m_Icon, "tool_icon_mark_a", false);
            }
        }

        public void SetAniEventTimeScale(float fTimeScale)
        {
            // Writes into the shared AniEventInfo, which RefreshEvent takes from the animation's
            // event list, so the new time is held there directly.
            m_EventInfo.m_fEventTimeScale = fTimeScale;
        }

        public AniEventInfo GetAniEventInfo()
        {
            return m_EventInfo;
        }

        public void OnSelect()
        {
            OnEventSelect( this );
        }

        void OnDrag(Vector2 delta)
        {
            Debug.Log(delta);

            // Only the x part of the drag is passed on; vertical movement is ignored.
            OnEventMove(delta.x * 1.0f);
        }

        private void UpdateKey()
        {
            // Every marker checks the key in Update, but only a selected one reacts.
            if (m_bSelect == false)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Delete) == false)
            {
                return;
            }

            if (OnEventDelete != null)
            {
                OnEventDelete(this);
            }
        }
    }
}
