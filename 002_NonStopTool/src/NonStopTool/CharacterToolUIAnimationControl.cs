/*
 * Drives play, stop and pause for one chosen animation and places a marker for each of its events
 * along a time bar. SetAnimation stores the AniInfo and rebuilds the markers. OnUpdate receives
 * the animator state each frame, moves the time bar, and calls OnEnd when the bar reports it is
 * done. Play, stop, pause and scrubbing go to m_UIManager by animation name, and m_eAnimationState
 * records the last of these so OnPlay can tell an ended animation apart. Marker clicks, drags and
 * Delete presses come back through callbacks that RefreshEvent hands to each CharacterToolUIEvent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUIAnimationControl : CharacterToolUIBase
    {
        public enum AnimationControlState
        {
            ACS_NONE = 0,
            ACS_PLAY,
            ACS_STOP,
            ACS_PAUSE,
            ACS_END
        };

        public GameObject m_btnPlay;
        public GameObject m_btnStop;
        public GameObject m_btnPause;
        public CharacterToolUITimeLineControl m_AnimationTimeEventControl;

        public GameObject m_objEvents;
        public GameObject m_EventPrefab;

        /// <summary>
        /// -1 means no marker is selected and is the start point for left/right stepping. From -1,
        /// stepping right lands on index 0 and stepping left wraps to the last index.
        /// </summary>
        private int m_nSelectEventIndex = -1;
        private CharacterToolUIEvent m_uiSelectEvent;
        public GameObject m_objSelectEvent;
        public UILabel m_labelSelectEventName;

        /// <summary>
        /// A pool of markers. RefreshEvent reuses entries by position and instantiates only when
        /// the pool is shorter than the event list; it hides leftover markers instead of destroying
        /// them.
        /// </summary>
        private List<CharacterToolUIEvent> m_listEvent = new List<CharacterToolUIEvent>();
        private AniInfo m_curPlayAniInfo = null;
        /// <summary>
        /// The last state OnUpdate accepted. It holds the bar at 1.0 while another state blends in,
        /// and its hash is compared to spot a newly started state.
        /// </summary>
        private AnimatorStateInfo m_curAniStateInfo;

        private AnimationControlState m_eAnimationState;

        // Use this for initialization
        void Start()
        {
            m_btnPlay.SetActive(true);
            m_btnPause.SetActive(false);

            m_curPlayAniInfo = null;
            m_eAnimationState = AnimationControlState.ACS_NONE;

            // Dragging the time bar is routed to OnMove, which scrubs and leaves the state as
            // paused.
            m_AnimationTimeEventControl.OnTimeEventBarMove += OnMove;

            RUITools.SetActive(m_objSelectEvent, false);
        }

        public void SetAnimation(AniInfo playAniInfo)
        {
            m_curPlayAniInfo = playAniInfo;

            // Event
            RefreshEvent();
        }

        public void OnPlay()
        {
            if(m_curPlayAniInfo != null)
            {
                // OnEnd only pauses, so playing again after an end first goes through OnStop to
                // send StopControl before PlayControl.
                if(m_eAnimationState == AnimationControlState.ACS_END)
                {
                    OnStop();
                }

                m_btnPlay.SetActive(false);
                m_btnPause.SetActive(true);

                m_UIManager.PlayControl(m_curPlayAniInfo.m_strAniName);

                m_eAnimationState = AnimationControlState.ACS_PLAY;
            }
        }

        public void OnStop()
        {
            m_btnPlay.SetActive(true);
            m_btnPause.SetActive(false);

            if (m_curPlayAniInfo != null)
            {
                m_UIManager.StopControl(m_curPlayAniInfo.m_strAniName);
            }

            m_eAnimationState = AnimationControlState.ACS_STOP;
        }

        public void OnPause()
        {
            m_btnPlay.SetActive(true);
            m_btnPause.SetActive(false);

            // PauseControl takes no name, so unlike stop and move it is sent even when no
            // animation is set.
            m_UIManager.PauseControl();

            m_eAnimationState = AnimationControlState.ACS_PAUSE;
        }

        public void OnEnd()
        {
            m_btnPlay.SetActive(true);
            m_btnPause.SetActive(false);

            // Ending sends the same pause call; only the stored state differs, and OnPlay checks
            // it.
            m_UIManager.PauseControl();

            m_eAnimationState = AnimationControlState.ACS_END;
        }

        public void OnMove(float fNorValue)
        {
            m_btnPlay.SetActive(true);
            m_btnPause.SetActive(false);

            if (m_curPlayAniInfo != null)
            {
                m_UIManager.MoveControl(m_curPlayAniInfo.m_strAniName, fNorValue);
            }

            m_eAnimationState = AnimationControlState.ACS_PAUSE;
        }

        public void OnEventLeftSelect()
        {
            if (m_listEvent.Count == 0)
            {
                return;
            }

            // Walks backward at most Count steps, wrapping below 0, and selects the first active
            // marker; hidden pooled markers are skipped. With 4 markers, the index at 0, marker 3
            // hidden and marker 2 active: 0 wraps to 3 (hidden), then 2 is selected. If none are
            // active, the index returns to where it started.
            for (int i = 0; i < m_listEvent.Count; i++)
            {
                m_nSelectEventIndex--;
                if (m_nSelectEventIndex < 0)
                {
                    m_nSelectEventIndex = m_listEvent.Count - 1;
                }

                if (m_listEvent[m_nSelectEventIndex].gameObject.activeSelf)
                {
                    OnSelectEvent(m_listEvent[m_nSelectEventIndex]);
                    return;
                }
            }
        }

        public void OnEventRightSelect()
        {
            if (m_listEvent.Count == 0)
            {
                return;
            }

            // The same scan, forward and wrapping past the end; from -1 the first step checks
            // index 0.
            for (int i = 0; i < m_listEvent.Count; i++)
            {
                m_nSelectEventIndex++;
                if (m_nSelectEventIndex >= m_listEvent.Count)
                {
                    m_nSelectEventIndex = 0;
                }

                if (m_listEvent[m_nSelectEventIndex].gameObject.activeSelf)
                {
                    OnSelectEvent(m_listEvent[m_nSelectEventIndex]);
                    return;
                }
            }
        }

        public void OnAddEvent()
        {
            // The new event is placed at the time bar's current value.
            m_UIManager.OpenAddEventWindow(m_AnimationTimeEventControl.GetCurNorValue());
        }

        public void OnSelectEvent(CharacterToolUIEvent selectUIEvent)
        {
            int nIndex = 0;
            // Clears every other marker's highlight and records the matching index. If
            // selectUIEvent is not in the list, all markers are cleared and the index is
            // unchanged.
            foreach(CharacterToolUIEvent ui in m_listEvent)
            {
                if(ui == selectUIEvent)
                {
                    ui.SetSelect(true);

                    m_nSelectEventIndex = nIndex;
                }
                else
                {
                    ui.SetSelect(false);
                }

                nIndex++;
            }

            RUITools.SetActive(m_objSelectEvent, true);

            m_labelSelectEventName.text = selectUIEvent.GetAniEventInfo().m_strEventName;
            m_uiSelectEvent = selectUIEvent;
        }

        public void OnEditEvent()
        {
            if (m_uiSelectEvent == null)
            {
                return;
            }

            m_UIManager.OpenEditEventWindow(m_uiSelectEvent.GetAniEventInfo());
        }

        public void OnUpdate(AnimatorStateInfo stateInfo)
        {
            if (m_curPlayAniInfo == null)
            {
                return;
            }

            // Animation Blend check
            if(stateInfo.fullPathHash != m_curPlayAniInfo.m_AniState)
            {
                m_AnimationTimeEventControl.SetTimeBar(m_curAniStateInfo, 1.0f);

                return;
            }

            // A change of hash means this state has just begun, so the time bar takes its data
            // again before stepping.
            if (m_curAniStateInfo.fullPathHash != stateInfo.fullPathHash)
            {
                m_AnimationTimeEventControl.SetAnimationData(stateInfo);
            }

            m_curAniStateInfo = stateInfo;

            // Time event bar move
            if(m_AnimationTimeEventControl.OnUpdate(stateInfo) == false)
            {
                OnEnd();
            }
        }
        public void RefreshEvent() 
        { 
            // The selection is cleared first because the markers are rebound below, so an old
            // index or reference could point at a marker now holding a different event.
            m_nSelectEventIndex = -1;
            m_uiSelectEvent = null;

            RUITools.SetActive(m_objSelectEvent, false);

            // Every pooled marker is hidden, and only the ones reused below are shown again, so
            // extras from a longer earlier list stay hidden.
            foreach (CharacterToolUIEvent ui in m_listEvent)
            {
                RUITools.SetActive(ui, false);
            }

            if (m_curPlayAniInfo == null)
            {
                return;
            }

            int nIndex = 0;
            // List Add show Or ReDraw position
            foreach (AniEventInfo eventInfo in m_curPlayAniInfo.m_listAniEvent)
            {
                if (m_listEvent.Count<= nIndex)
                {
                    GameObject prefab = (GameObject)Object.Instantiate(m_EventPrefab);
                    prefab.transform.parent = m_objEvents.transform;
                    prefab.transform.localScale = Vector3.one;
                    // x comes from the event's time scale, and y stacks rows 12 units apart by
                    // layer: layer 0 sits at -6 and layer 2 at -6 + 2 × -12 = -30.
                    prefab.transform.localPosition = new Vector3(m_AnimationTimeEventControl.CalPositionX(eventInfo.m_fEventTimeScale), -6 + (eventInfo.m_nLayerForTool * -12), 0.0f); ;

                    CharacterToolUIEvent uiEvent = prefab.GetComponent<CharacterToolUIEvent>();
                    uiEvent.SetData(eventInfo, OnSelectEvent, EventMove, EventDelete);
                    uiEvent.SetSelect(false);

                    m_listEvent.Add(uiEvent);
                }
                else
                {
                    m_listEvent[nIndex].transform.localPosition = new Vector3(m_AnimationTimeEventControl.CalPositionX(eventInfo.m_fEventTimeScale), -6 + (eventInfo.m_nLayerForTool * -12), 0.0f);
                    m_listEvent[nIndex].SetData(eventInfo, OnSelectEvent, EventMove, EventDelete);
                    m_listEvent[nIndex].SetSelect(false);
                    RUITools.SetActive(m_listEvent[nIndex], true);
                }

                nIndex++;
            }

            // sort
            m_listEvent.Sort(new SortEventByTimeScale());
        }

        /// <summary>
        /// Drag callback. It moves the selected marker (not necessarily the one being dragged) by
        /// the drag delta, then writes back the time scale that CalTimeScale derives from the new
        /// x.
        /// </summary>
        private void EventMove(float fMoveValue)
        {
            if(m_uiSelectEvent == null)
            {
                return;
            }

            Vector3 vPos = m_uiSelectEvent.transform.localPosition;
            vPos.x += fMoveValue;

            m_uiSelectEvent.transform.localPosition = vPos;

            m_uiSelectEvent.SetAniEventTimeScale(m_AnimationTimeEventControl.CalTimeScale(vPos.x));
        }

        private void EventDelete(CharacterToolUIEvent selectUIEvent)
        {
            // Removes the marker's event from the animation's list and has the manager refresh.
            // The inner loop breaks right after Remove because changing the list ends its foreach
            // enumeration. The marker is hidden but stays in the pool.
            foreach (CharacterToolUIEvent ui in m_listEvent)
            {
                if (ui == selectUIEvent)
                {
                    foreach (AniEventInfo eventInfo in m_curPlayAniInfo.m_listAniEvent)
                    {
                        if (eventInfo == ui.GetAniEventInfo())
                        {
                            m_curPlayAniInfo.m_listAniEvent.Remove(eventInfo);
                            m_UIManager.RefreshCurAnimationEvent();
                            break;
                        }
                    }

                    RUITools.SetActive(ui, false);

                    break;
                }
            }
        }

        public AniInfo GetCurAniInfo()
        {
            return m_curPlayAniInfo;
        }
    }
}
