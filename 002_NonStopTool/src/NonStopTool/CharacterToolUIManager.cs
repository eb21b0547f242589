/*
 * Central hub for the tool's UI: it owns the sub-windows, initialises them and opens or closes
 * them. It also turns their requests into events that CharacterToolManager subscribes to. Data
 * flows the other way through setters such as SetCharacterList, SetAnimationList and
 * UpdateAnimation, which pass it to the matching window.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUIManager : MonoBehaviour
    {
        public CharacterToolUICharacterList m_CharacterList;
        public CharacterToolUIAnimationList m_AnimationList;
        public CharacterToolUIViewList m_ViewList;
        public CharacterToolUICameraViewToggle m_CameraViewToggle;
        public CharacterToolUIAnimationControl m_AnimationContorl;
        public CharacterToolUIAddEvent m_AddEventWindow;
        public CharacterToolUIEditEvent m_EditEventWindow;



        /// <summary>
        /// The wrapper methods below raise these events and need a subscriber, so
        /// CharacterToolManager.LinkUIEvent has to run before any UI action.
        /// </summary>
        public event NonStopEventListenerStringParam OnOpenCharacter;
        public event NonStopEventListenerStringParam OnPlayAnimation;
        public event NonStopEventListenerStringParam OnAnimationPlayControl;
        public event NonStopEventListener OnAnimationPauseControl;
        public event NonStopEventListenerStringParam OnAnimationStopControl;
        public event NonStopEventListenerStringFloatParam OnAnimationMoveControl;
        public event NonStopEventListener OnRefreshCurAnimationEvent;
        public event NonStopEventListener OnCharacterInfoSave;


        /// <summary>
        /// Static, so all instances share it, and each Init appends both strings again.
        /// </summary>
        public static List<string> g_listBool = new List<string>();


        private void InitResourceDataList()
        {
            ListBool();
        }

        private void ListBool()
        {
            g_listBool.Add("True");
            g_listBool.Add("False");
        }

        /// <summary>
        /// Every sub-window receives this manager before InitWindow opens or closes it, so window
        /// code can call back in.
        /// </summary>
        public void Init(CharacterToolManager tool)
        {
            m_CharacterList.Init(this);
            m_AnimationList.Init(this);
            m_ViewList.Init(this);
            m_CameraViewToggle.Init(this);
            m_AnimationContorl.Init(this);
            m_AddEventWindow.Init(this);
            m_EditEventWindow.Init(this);

            InitWindow();

            InitResourceDataList();
        }

        /// <summary>
        /// Opens the five persistent windows and keeps the add-event and edit-event windows closed
        /// until they are asked for.
        /// </summary>
        public void InitWindow()
        {
            m_CharacterList.OpenWindow();
            m_AnimationList.OpenWindow();
            m_ViewList.OpenWindow();
            m_CameraViewToggle.OpenWindow();
            m_AnimationContorl.OpenWindow();
            m_AddEventWindow.CloseWindow();
            m_EditEventWindow.CloseWindow();

        }

        void Update()
        {

        }

        public void InitCharacterInfo()
        {
            InitWindow();
            // Passing null clears the playback control after a new character is opened.
            m_AnimationContorl.SetAnimation(null);
        }

        public void SetCharacterList(List<stFileItem> listFileName)
        {
            m_CharacterList.SetCharacterList(listFileName);
        }
        public void SetAnimationList(List<AniInfo> listAnimation)
        {
            m_AnimationList.SetAnimationList(listAnimation);
            m_AnimationList.OpenWindow();
        }

        public void SetAniomationEventInfoList(List<AniEventsInfo> listEventInfo)
        {
            m_AddEventWindow.SetAniomationEventInfoList(listEventInfo);
        }

        public void UpdateAnimation(AnimatorStateInfo stateInfo)
        {
            m_AnimationContorl.OnUpdate(stateInfo);
        }

        /// <summary>
        /// Refreshes the playback control first, then raises OnRefreshCurAnimationEvent, which
        /// CharacterToolManager passes on to the unit's animation manager.
        /// </summary>
        public void RefreshAnimationEvent()
        {
            m_AnimationContorl.RefreshEvent();
            RefreshCurAnimationEvent();

        }

        public void OpenCharacter(string strName)
        {
            OnOpenCharacter(strName);
        }

        /// <summary>
        /// Only updates the playback control and calls its OnPlay; it raises no event itself.
        /// </summary>
        public void PlayAnimation(AniInfo playAniInfo)
        {
            m_AnimationContorl.SetAnimation(playAniInfo);
            m_AnimationContorl.OnPlay();
        }

        public void PlayControl(string strName)
        {
            OnAnimationPlayControl(strName);
        }

        public void PauseControl()
        {
            OnAnimationPauseControl();
        }

        public void StopControl(string strName)
        {
            OnAnimationStopControl(strName);
        }

        public void MoveControl(string strName, float f)
        {
            OnAnimationMoveControl(strName, f);
        }
        /// <summary>
        /// Leads to CharacterToolInfoManager.SaveCharacter, which writes nothing when no character
        /// is loaded.
        /// </summary>
        public void CharacterInfoSave()
        {
            OnCharacterInfoSave();
        }

        public void RefreshCurAnimationEvent()
        {
            OnRefreshCurAnimationEvent();
        }

        /// <summary>
        /// Opening comes first because OpenWindow resets the add window's selection and layer. The
        /// current AniInfo and time scale are set after that.
        /// </summary>
        public void OpenAddEventWindow(float fTimeScale)
        {
            m_AddEventWindow.OpenWindow();
            m_AddEventWindow.SetCurAnimationInfo(m_AnimationContorl.GetCurAniInfo(), fTimeScale);
        }

        public void OpenEditEventWindow(AniEventInfo editEventInfo)
        {
            m_EditEventWindow.OpenWindow();
            m_EditEventWindow.SetData(editEventInfo);
        }

        public void CloseAddEventWindow()
        {
            m_AddEventWindow.CloseWindow();
        }

        public void CloseEditEventWindow()
        {
            m_EditEventWindow.CloseWindow();
        }
    }
}
