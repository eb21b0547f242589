/*
 * Scene entry point of the character tool. On Start it initialises the UI, builds the info manager
 * under the unit parent, subscribes its handlers to the UI events and fills the character and
 * event-type lists. UI actions then arrive as events and are forwarded to the CharacterToolUnit
 * stored in CharacterPrefabInfo. Every frame, Update passes the animator's layer-0 state back to
 * the UI.
 */
using UnityEngine;
using nonstopCommon;

namespace NonStopTool
{
    public class CharacterToolManager : MonoBehaviour
    {
        public CharacterToolUIManager m_ToolUIManager;
        public CharacterToolCameraManager m_ToolCameraManager;
        
        CharacterToolInfoManager m_CharacterToolInfoManager;
        public GameObject m_UnitParent;

        //Character File 리스트
        FileTool m_CharacterFileList = new FileTool();

        private void Start()
        {
            Time.timeScale = 1.0f;

            // The UI has to be initialised before LinkUIEvent and the list setters below, because
            // they all go through its sub-windows and events.
            m_ToolUIManager.Init(this);

            m_CharacterToolInfoManager = new CharacterToolInfoManager(m_UnitParent);
            m_CharacterToolInfoManager.Init();

            LinkUIEvent();

            // Collects the prefab file names that the character list offers for opening.
            m_CharacterFileList.StartAddFileList(ToolResourceManager.Instance.GetUnitPrefabResource().GetResourcePathName(), ToolResourceManager.Instance.GetUnitPrefabResource().GetResourceExtensionName(), string.Empty);
            m_ToolUIManager.SetCharacterList(m_CharacterFileList.GetList());
            m_ToolUIManager.SetAniomationEventInfoList(m_CharacterToolInfoManager.m_AnimationEventListInfo.GetList());
        }

        /// <summary>
        /// Both the direct play request and the playback-control play button end in PlayAnimation.
        /// UnLinkUIEvent must remove exactly this same set of handlers, so keep the two methods in
        /// step.
        /// </summary>
        void LinkUIEvent()
        {
            m_ToolUIManager.OnOpenCharacter += OpenCharacter;
            m_ToolUIManager.OnPlayAnimation += PlayAnimation;
            m_ToolUIManager.OnAnimationPlayControl += PlayAnimation;
            m_ToolUIManager.OnAnimationStopControl += StopAnimation;
            m_ToolUIManager.OnAnimationPauseControl += PauseAnimation;
            m_ToolUIManager.OnAnimationMoveControl += MoveAnimation;
            m_ToolUIManager.OnRefreshCurAnimationEvent += RefreshCurAnimationEvent;
            m_ToolUIManager.OnCharacterInfoSave += CharacterInfoSave;
        }

        void UnLinkUIEvent()
        {
            m_ToolUIManager.OnOpenCharacter -= OpenCharacter;
            m_ToolUIManager.OnPlayAnimation -= PlayAnimation;
            m_ToolUIManager.OnAnimationPlayControl -= PlayAnimation;
            m_ToolUIManager.OnAnimationStopControl -= StopAnimation;
            m_ToolUIManager.OnAnimationPauseControl -= PauseAnimation;
            m_ToolUIManager.OnAnimationMoveControl -= MoveAnimation;
            m_ToolUIManager.OnRefreshCurAnimationEvent -= RefreshCurAnimationEvent;
            m_ToolUIManager.OnCharacterInfoSave -= CharacterInfoSave;
        }

        private void OnDestroy()
        {
            UnLinkUIEvent();
        }

        private void Update()
        {
            UpdateAnimation();
        }

        /// <summary>
        /// Resets the UI and shows the animation list held by m_ClientCharacterForTool whether or
        /// not LoadCharacter succeeded. The camera only follows when a unit exists.
        /// </summary>
        void OpenCharacter(string strLoadCharacterName)
        {
            m_CharacterToolInfoManager.LoadCharacter(strLoadCharacterName);
            m_ToolUIManager.InitCharacterInfo();
            m_ToolUIManager.SetAnimationList(m_CharacterToolInfoManager.m_ClientCharacterForTool.GetList());
            if (CharacterPrefabInfo.m_CharacterToolUnit != null)
            {
                m_ToolCameraManager.EnableFollowTarget(CharacterPrefabInfo.m_CharacterToolUnit);
            }
        }

        void PlayAnimation(string strAnimationName)
        {
            if (CharacterPrefabInfo.m_CharacterToolUnit == null)
            {
                return;
            }
            // Speed 1 is normal playback and undoes the speed 0 that PauseAnimation sets.
            CharacterPrefabInfo.m_CharacterToolUnit.PlayAnimation(strAnimationName, 1.0f);
        }


        void StopAnimation(string strAnimationName)
        {
            if (CharacterPrefabInfo.m_CharacterToolUnit == null)
            {
                return;
            }

            CharacterPrefabInfo.m_CharacterToolUnit.StopAnimation(strAnimationName, 0.0f);
        }

        /// <summary>
        /// Seeking works by stopping the clip at the given normalized time, so 0.5 holds the pose
        /// halfway through. StopAnimation above passes 0 to stop on the first frame.
        /// </summary>
        void MoveAnimation(string strAnimationName, float fNormalizedTime)
        {
            if (CharacterPrefabInfo.m_CharacterToolUnit == null)
            {
                return;
            }
            CharacterPrefabInfo.m_CharacterToolUnit.StopAnimation(strAnimationName, fNormalizedTime);
        }

        void PauseAnimation()
        {
            if (CharacterPrefabInfo.m_CharacterToolUnit == null)
            {
                return;
            }

            CharacterPrefabInfo.m_CharacterToolUnit.PauseAnimation();
        }

        void UpdateAnimation()
        {
            if (CharacterPrefabInfo.m_CharacterToolUnit == null || CharacterPrefabInfo.m_CharacterToolUnit.GetAnimator() == null)
            {
                return;
            }
            m_ToolUIManager.UpdateAnimation(CharacterPrefabInfo.m_CharacterToolUnit.GetAnimator().GetCurrentAnimatorStateInfo(0));
        }

        /// <summary>
        /// Unlike the handlers above, this one has no null check, so a character must already be
        /// loaded. The request goes on to the unit's tool animation manager.
        /// </summary>
        void RefreshCurAnimationEvent()
        {
            CharacterPrefabInfo.m_CharacterToolUnit.RefreshCurAnimationEvent();
        }

        /// <summary>
        /// Writes both the tool copy and the game copy of the current model's info through
        /// SaveInfo.
        /// </summary>
        void CharacterInfoSave()
        {
            m_CharacterToolInfoManager.SaveCharacter();
        }
    }
}
