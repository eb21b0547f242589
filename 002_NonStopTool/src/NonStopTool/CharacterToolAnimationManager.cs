/*
 * Extends the shared animation manager with tool controls that freeze the animator at a chosen
 * point. It also passes the current state's event info to the tool's event component.
 */
using UnityEngine;
using nonstopCommon.Data;

namespace NonStopTool
{
    public class CharacterToolAnimationManager : AnimationManager
    {
        private CharacterToolUnitAnimationEvent m_ToolAnimationEvent;
        
        public override void Init(Unit owner, Transform transModel, UnitAnimationEvent aniEvent)
        {
            base.Init(owner, transModel, aniEvent);
            // The cast throws InvalidCastException unless the event component passed in is the
            // tool's own type.
            m_ToolAnimationEvent = (CharacterToolUnitAnimationEvent)aniEvent;
        }


        public void StopAnimation(string strAnimation, float fNormalizedTime)
        {
            m_Animator.Play(strAnimation, 0, fNormalizedTime);
            PlaySpeed(0.0f);
            // Forces an evaluation now, so the frozen pose at fNormalizedTime is applied at once
            // instead of on the next frame.
            m_Animator.Update(0.1f);

            if (fNormalizedTime == 0.0f)
            {
                RefreshAnimationEvent();
            }
        }

        public Animator GetAnimator()
        {
            return m_Animator;
        }

        public void RefreshAnimationEvent()
        {
            AnimatorStateInfo aniStateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);

            // Looks up the state by its full path hash; a state with no AniInfo leaves the event
            // view unchanged.
            AniInfo aniInfo = GetAniInfo(aniStateInfo.fullPathHash);

            if (aniInfo != null)
            {
                m_ToolAnimationEvent.RefreshCurAnimationEvent(aniInfo);
            }
        }
    }
}
