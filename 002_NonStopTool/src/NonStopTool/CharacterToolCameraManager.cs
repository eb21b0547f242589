/*
 * Tool camera that follows a character unit at half its collider height and plays named
 * camera-effect clips from one Animation. The Instance property finds one in the scene on first
 * use. Start indexes the Animation's clips by name before any effect is played, whether the effect
 * comes from an animation event or a direct call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolCameraManager : ToolCamera
    {
	    private CharacterToolUnit m_unitTarget;

        public Animation m_AniCameraEffect;

        protected AnimationState m_Ani_Current;
        protected Dictionary<string, AnimationState> m_AnimationStateList = new Dictionary<string, AnimationState> ();

        private static CharacterToolCameraManager m_Instance;
        public static CharacterToolCameraManager Instance
	    {
            get
		    {
                if (m_Instance == null)
		        {
                    m_Instance = FindObjectOfType<CharacterToolCameraManager>();
		        }
                return m_Instance;
            }
        }

        protected override void Start()
        {
            // INSPECTOR 표시안되면 코드에서 대입
		    m_fZoomSpeed = 50;
		    m_fMoveSpeed = 10;

            base.Start();

            // Dictionary.Add throws on a repeated clip name, so each clip in m_AniCameraEffect
            // needs a unique name.
            foreach (AnimationState state in m_AniCameraEffect)
		    {
                m_AnimationStateList.Add(state.clip.name, state);
            }
        }

        public override void Update()
        {
            Singleton<CheckerKeyState>.Instance.Update();
            base.Update();

            if (m_unitTarget != null)
		    {
                // Aims at the unit's middle; for example, a collider height of 1.8 gives an offset
                // of 0.9.
                m_vCameraTargetPosOffset.y = m_unitTarget.GetColHeight() * 0.5f;
            }
        }

        public void EnableFollowTarget(CharacterToolUnit unitTarget)
        {
            m_unitTarget = unitTarget;
            // Places the camera opposite the direction the unit faces and resets both rotation
            // angles. The distance is fixed at 2 after the base follow setup.
            m_vCameraDir = -m_unitTarget.GetDirection();
            m_fRadiansRotX = 0.0f;
            m_fRadiansRotY = Mathf.PI * 0.5f;
            
            if (m_unitTarget != null )
		    {
                base.EnableFollowTarget(unitTarget.transform);
            }
            m_fCameraDis = 2.0f;
        }

		// Event
		#region AnimationEvent

		//-----------------------------------------------------
		public bool OnEvent_PlayCameraEffect(AniEventInfo eventInfo)
		{
		    // Throws InvalidCastException if the event is not a string event, and returns true
		    // whether or not the clip exists.
		    AniEvent_String param = (AniEvent_String)eventInfo;

		    PlayCameraEffect(param.m_strValue);

		    return true;
		}
        #endregion 

        public void PlayCameraEffect(string strAni)
        {
            // Empty or unregistered names are ignored, so a missing clip never interrupts the
            // caller.
            if (strAni == string.Empty)
                return;

            if (m_AnimationStateList.ContainsKey(strAni) == false)
            {
                return;
            }

            AnimationState stateCurrent = m_AnimationStateList[strAni];
            
            m_Ani_Current = stateCurrent;
            m_AniCameraEffect.Play(m_Ani_Current.clip.name);
        }
        
        public bool IsPlayCameraEffect(string strAni)
        {
            if (m_AnimationStateList.ContainsKey(strAni) == false)
            {
                return false;
            }

            return m_AniCameraEffect.IsPlaying(strAni);
        }
    }
}
