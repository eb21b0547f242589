/*
 * Scene unit for the tool, built on the shared Unit. It swaps in a tool animation manager and an
 * event object whose handlers reach the effect manager, the tool camera and the audio manager. The
 * tool manager drives playback through PlayAnimation, PauseAnimation and StopAnimation, and
 * SetInfo wraps the editable info in a CharacterToolUnitInfo.
 */
using UnityEngine;
using nonstopCommon;

namespace NonStopTool
{
    public class CharacterToolUnit : Unit
    {
        CharacterToolAnimationManager m_ToolAnimationManager;

        protected override UnitAnimationEvent CreateAniEvent()
        {
            return new CharacterToolUnitAnimationEvent();
        }

        protected override void CreateManager()
        {
            // The same instance also goes into the base m_AnimationManager, so base calls and the
            // tool-only methods here act on one manager.
            m_ToolAnimationManager = new CharacterToolAnimationManager();
            m_AnimationManager = m_ToolAnimationManager;

            m_EffectManager = new EffectManager();
            m_MoveManager = new MoveManager();
        }

        protected override void Start()
        {
            m_MoveManager.Init(this, m_Trans.GetComponent<CapsuleCollider>(), m_Trans.GetComponent<SphereCollider>());
            m_AnimationManager.Init(this, m_Trans, CreateAniEvent());
            m_EffectManager.Init(this);
            // Models whose name contains "Hero" get the weapon part attached at start.
            if (m_UnitInfo.GetUnitModelName().IndexOf("Hero") >= 0)
            {
                m_ModelControl.ChangeParts("Hero_Weapon_01", string.Empty, CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON, 0);
            }
        }

        void Update()
        {
            m_EffectManager.OnUpdate();
            m_AnimationManager.OnUpdate();
        }
        
        public override void OnDestroy()
        {
            m_AnimationManager.OnDestroy();
        }

        public Animator GetAnimator()
        {
            return m_ToolAnimationManager.GetAnimator();
        }

        public void PlayAnimation(string strAniName, float fSpeed)
        {
            m_ToolAnimationManager.Play(strAniName, true, true);
            m_ToolAnimationManager.PlaySpeed(fSpeed);
        }

        public void PauseAnimation()
        {
            // Pausing sets the speed to 0, and PlayAnimation sets it back.
            m_ToolAnimationManager.PlaySpeed(0.0f);
        }

        public void StopAnimation(string strAniName, float fNormalizedTime = 0.0f)
        {
            m_ToolAnimationManager.StopAnimation(strAniName, fNormalizedTime);
        }

        public void RefreshCurAnimationEvent()
        {
            m_ToolAnimationManager.RefreshAnimationEvent();
        }

        public void SetInfo(CharacterInfoForTool info)
        {
            CharacterToolUnitInfo toolUnitInfo = new CharacterToolUnitInfo();
            toolUnitInfo.SetInfo(info);
            SetUnitInfo(toolUnitInfo);
        }

        /// <summary>
        /// Expects an AniEvent_PosDir and returns true. The position offset is added along world
        /// axes, while the direction offset is applied after the unit's rotation. For example, a
        /// unit at (2,0,0) with offset (0,1,0) gets the trail at (2,1,0) whichever way it faces.
        /// </summary>
        public bool ShowAttackTrail(AniEventInfo eventInfo)
        {
            AniEvent_PosDir eventInfoCasting = (AniEvent_PosDir)eventInfo;
            Vector3 vPos = GetPosition() + new Vector3(eventInfoCasting.m_vOffsetPosX, eventInfoCasting.m_vOffsetPosY, eventInfoCasting.m_vOffsetPosZ);
            Quaternion qDir = GetRotation() * Quaternion.Euler(eventInfoCasting.m_vOffsetDirX, eventInfoCasting.m_vOffsetDirY, eventInfoCasting.m_vOffsetDirZ);
            m_EffectManager.CreateEffect("hero_sword_trail", vPos, qDir, true, false);
            return true;
        }
    }

    public class CharacterToolUnitAnimationEvent : UnitAnimationEvent
    {
        public override void EventLink(Unit owner)
        {
            // The owner must be a CharacterToolUnit for the attack trail to link.
            CharacterToolUnit toolOwner = (CharacterToolUnit)owner;
            OnEvent_ShowEffect = owner.GetEffectManager().OnEvent_CreateEffect;
            OnEvent_HideEffect = owner.GetEffectManager().OnEvent_DeleteEffect;

            OnEvent_CameraShakking = CharacterToolCameraManager.Instance.OnEvent_PlayCameraEffect;
            OnEvent_SoundPlay = UnitySingleton<AudioManager>.Instance.OnEvent_SoundPlay;
            OnEvent_SoundStop = UnitySingleton<AudioManager>.Instance.OnEvent_SoundStop;
            OnEvent_AttackTrail = toolOwner.ShowAttackTrail;
        }

        /// <summary>
        /// Clears every delegate that EventLink set.
        /// </summary>
        public override void EventUnLink(Unit owner)
        {
            OnEvent_ShowEffect = null;
            OnEvent_HideEffect = null;
            OnEvent_CameraShakking = null;
            OnEvent_SoundPlay = null;
            OnEvent_SoundStop = null;
            OnEvent_AttackTrail = null;
        }

        /// <summary>
        /// Both the current and the next event sets are reloaded from the given AniInfo.
        /// </summary>
        public void RefreshCurAnimationEvent(AniInfo aniInfo)
        {
            m_CurrentAniEvent.SetAnimationEvent(aniInfo);
            m_NextAniEvent.SetAnimationEvent(aniInfo);
        }
    }

    /// <summary>
    /// Holds the same info object twice, once as the tool type and once as the base model info.
    /// </summary>
    public class CharacterToolUnitInfo : UnitInfo
    {
        public CharacterInfoForTool m_CharacterInfoForTool;
        public void SetInfo(CharacterInfoForTool info)
        {
            m_CharacterInfoForTool = info;
            m_CharacterModelInfo = info;
        }
    }
}
