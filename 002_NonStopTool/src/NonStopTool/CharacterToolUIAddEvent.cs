/*
 * Window for adding one animation event: the user picks an event type and a layer toggle, and the
 * window builds a new AniEventInfo at the time scale it was given when opened. The embedded viewer
 * then edits that event. On OK the event is appended to the current AniInfo, and the UI manager
 * refreshes and saves. Cancel only resets the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIAddEvent : CharacterToolUIListBase
    {
        AniInfo m_curAniInfo;

        public GameObject m_SelectEventWindow;
        public GameObject m_EditEventPrefab;

        public UILabel m_labelEventDescription;

        public NUIToggle[] m_btnToggles;

        CharacterToolUIEventViewer m_EventViewer;

        /// <summary>
        /// Index of the selected toggle within m_btnToggles, copied onto new events as
        /// m_nLayerForTool.
        /// </summary>
        int m_nLayerNumber;

        /// <summary>
        /// Set by SetCurAnimationInfo and stored on new events as m_fEventTimeScale.
        /// </summary>
        float m_fTimeScale;

        public override void Init(CharacterToolUIManager ui)
        {
            base.Init(ui);

            // The viewer is created from a prefab under this window at the local origin and unit
            // scale, and InitWindow hides it.
            GameObject obj = GameObject.Instantiate(m_EditEventPrefab) as GameObject;
            obj.transform.parent = this.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            m_EventViewer = obj.GetComponent<CharacterToolUIEventViewer>();

            InitWindow();
        }

        void InitWindow()
        {
            RUITools.SetActive(m_SelectEventWindow, true);
            RUITools.SetActive(m_EventViewer, false);
            
            InitScrollView();
            ShowListBox(true);
            // Index -1 clears the selection, which OnClickNext treats as nothing chosen.
            SelectItemByIndex(-1);

            // 레이어 설정
            ChangeToggle(m_btnToggles[0]);
        }

        public void SetCurAnimationInfo(AniInfo playAniInfo, float fTimeScale)
        {
            m_fTimeScale = fTimeScale;
            m_curAniInfo = playAniInfo;
        }

        public void SetAniomationEventInfoList(List<AniEventsInfo> listEventInfo)
        {
            float fStartWidthPos = 0.0f;
            float fOffsetY = 0.0f;
            int nIndex = 0;

            // The three layout values are passed by ref through every CreateItem call, so whatever
            // one call changes carries over to the next item.
            foreach (var item in listEventInfo)
            {
                CharacterToolUIEventInfoItem newItem = (CharacterToolUIEventInfoItem)CreateItem(item.strEventName, ref nIndex, ref fStartWidthPos, ref fOffsetY);
                newItem.SetEventInfo(item);
            }
        }

        public override UIListItemBase SelectItemByIndex(int nIndex)
        {
            CharacterToolUIEventInfoItem item = (CharacterToolUIEventInfoItem)base.SelectItemByIndex(nIndex);
            if (item != null)
            {
                m_labelEventDescription.text = item.GetEventInfo().strEventDescript;
            }
            return null;
        }

        /// <summary>
        /// Turns on only the passed toggle and stores its array index as the layer. For example,
        /// with three toggles, passing the second sets layer 1. A toggle that is not in the array
        /// turns all of them off and leaves the layer unchanged.
        /// </summary>
        public void ChangeToggle(NUIToggle change)
        {
            int nNumber = 0;
            foreach (var item in m_btnToggles)
            {
                if (item == change)
                {
                    item.ChangeToggle(true);
                    m_nLayerNumber = nNumber;
                }
                else
                {
                    item.ChangeToggle(false);
                }
                nNumber++;
            }
        }

        public void OnClickNext()
        {
            // 선택 하셈
            if (m_nSelectItemIndex == -1)
            {
                return;
            }

            CharacterToolUIEventInfoItem select = (CharacterToolUIEventInfoItem)GetItem(m_nSelectItemIndex);

            RUITools.SetActive(m_SelectEventWindow, false);
            RUITools.SetActive(m_EventViewer, true);

            AniEventInfo newEvent = AniInfo.CreateAniEventInfo(select.GetEventInfo().strEventName);
            newEvent.m_strEventName = select.GetEventInfo().strEventName;
            newEvent.m_fEventTimeScale = m_fTimeScale;
            newEvent.m_nLayerForTool = m_nLayerNumber;

            m_EventViewer.SetEventInfo(newEvent);
            // The viewer calls back into OnClickOK or OnClickCancle by method name, so renaming
            // those methods breaks the callbacks.
            m_EventViewer.SetOKEvent(new EventDelegate(this, "OnClickOK"));
            m_EventViewer.SetCancleEvent(new EventDelegate(this, "OnClickCancle"));
        }

        public void OnClickOK()
        {
            // Requires SetCurAnimationInfo to have supplied an AniInfo. The event is appended to
            // the end of its list.
            m_curAniInfo.m_listAniEvent.Add(m_EventViewer.GetAniEventInfo());
            m_UIManager.RefreshAnimationEvent();
            m_UIManager.CharacterInfoSave();
            CloseWindow();
        }

        public void OnClickCancle()
        {
            InitScrollView();
            CloseWindow();
        }
        
        public override void OpenWindow()
        {
            base.OpenWindow();
            InitWindow();
        }
    }

    /// <summary>
    /// Orders events by m_fEventTimeScale in ascending order, so 0.2 comes before 0.5, and equal
    /// values compare as 0. The Object overload casts both arguments and applies the same rule.
    /// </summary>
    public class SortEventByTimeScale : IComparer<CharacterToolUIEvent>
    {
        public int Compare(Object x, Object y)
        {
            CharacterToolUIEvent item = (CharacterToolUIEvent)x;
            CharacterToolUIEvent nextItem = (CharacterToolUIEvent)y;
            if (item.GetAniEventInfo().m_fEventTimeScale < nextItem.GetAniEventInfo().m_fEventTimeScale)
            {
                return -1;
            }
            else if (item.GetAniEventInfo().m_fEventTimeScale > nextItem.GetAniEventInfo().m_fEventTimeScale)
            {
                return 1;
            }
            return 0;
        }
        public int Compare(CharacterToolUIEvent x, CharacterToolUIEvent y)
        {
            if (x.GetAniEventInfo().m_fEventTimeScale < y.GetAniEventInfo().m_fEventTimeScale)
            {
                return -1;
            }
            else if (x.GetAniEventInfo().m_fEventTimeScale > y.GetAniEventInfo().m_fEventTimeScale)
            {
                return 1;
            }
            return 0;
        }
    }
}
