/*
 * Maps an animation's progress onto a horizontal bar between two marker transforms, and maps bar
 * drags back to progress. OnUpdate turns the Animator state's normalised time into a fraction
 * within the current loop, and SetTimeBar places the bar and updates the time labels. Dragging
 * goes the other way through Move, which clamps the position and reports the fraction to
 * OnTimeEventBarMove. Start must run before either path, since it measures the bar length and
 * wires up the drag callback.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUITimeLineControl : MonoBehaviour
    {
        //하단에 타임 바를 넣어서 애니메이션 시간을 조절할 수 있도록 하자
        public Transform                m_tnStart;
        public Transform                m_tnEnd;
        public CharacterToolUITimeBar   m_TimeBar;
        public UILabel                  m_labelCurTime;
        public UILabel                  m_labelTotalTime;

        public NonStopEventListenerfloatParam OnTimeEventBarMove;

        
        /// <summary>
        /// Clip length in seconds, set by SetAnimationData; the labels multiply fractions by it.
        /// </summary>
        float   m_fAnimationFullTime    = 0.0f;
        float   m_fCurNorValue          = 0.0f;
        /// <summary>
        /// The bar's offset from the start marker, kept between 0 and m_fTimeBarDistance.
        /// </summary>
        float   m_fCurTimeBarPosition   = 0.0f;
        float   m_fTimeBarDistance      = 0.0f;

        void Start()
        {
            m_fTimeBarDistance      = m_tnEnd.localPosition.x - m_tnStart.localPosition.x;
            m_TimeBar.Init(new NonStopEventListenerfloatParam(Move));
        }

        public void SetAnimationData(AnimatorStateInfo stateInfo)
        {
            m_fAnimationFullTime    = stateInfo.length;
        }

        public void Play()
        {
            
        }

        //처음으로 이동한다.
        public void Stop()
        {
            // Resets only the stored offset; the bar transform is not moved here.
            m_fCurTimeBarPosition   = 0.0f;    
        }

        public void Pause()
        {
        }

        /// <summary>
        /// Drag deltas are added to the offset and clamped. With a length of 200 and an offset of
        /// 150, a drag of 80 stops at 200 and reports 1.0.
        /// </summary>
        void Move(float fMoveValue)
        {
            //넓이가 넘어가는 경우는 정지
            m_fCurTimeBarPosition   += fMoveValue;

            if(m_fCurTimeBarPosition < 0.0f)
                m_fCurTimeBarPosition       = 0.0f;
            else if(m_fCurTimeBarPosition > m_fTimeBarDistance)
                m_fCurTimeBarPosition       = m_fTimeBarDistance;

            float fNorValue                 = m_fCurTimeBarPosition / m_fTimeBarDistance;

            if(OnTimeEventBarMove != null)
                OnTimeEventBarMove(fNorValue);
        }

        //타임바 
        public bool OnUpdate(AnimatorStateInfo stateInfo)
        {
            // A zero hash means there is no state, so the bar is left alone.
            if(stateInfo.fullPathHash == 0)
                return false;

            // A finished non-looping clip reports false and leaves the bar where it was.
            if((stateInfo.loop == false) && (stateInfo.normalizedTime > 1.0f)) //애니메이션 정지
                return false;

            // Keeps only the fraction within the current loop: 2.3 gives loop 2 and a fraction of
            // 0.3.
            int nCurLoopCount   = (int)stateInfo.normalizedTime;
            float fNorValue     = (stateInfo.normalizedTime - nCurLoopCount);

            // An exact whole value after the first loop, such as 2.0, would give 0; it is shown as
            // 1.0 so the bar stays at the end.
            if((nCurLoopCount > 0) && (stateInfo.normalizedTime == nCurLoopCount))
                fNorValue       = 1.0f;
            
            SetTimeBar(stateInfo, fNorValue);
            return true;
        }

        public void SetTimeBar(AnimatorStateInfo stateInfo, float fNorValue)
        {
            // The labels use the value before clamping; the bar uses the clamped value.
            float fTime         = fNorValue * m_fAnimationFullTime;
            m_labelCurTime.text = TelrariaFuntion.FormatRemainTime(fTime, false, false, true, true, true, true, false);
            m_labelTotalTime.text   = TelrariaFuntion.FormatRemainTime(m_fAnimationFullTime, false, false, true, true, true, true, false);

            if(fNorValue > 1.0f)
                fNorValue                   = 1.0f;
            else if(fNorValue < 0.0f)
                fNorValue                   = 0.0f;

            m_fCurNorValue              = fNorValue;
            m_fCurTimeBarPosition       = m_fTimeBarDistance * fNorValue;
            m_TimeBar.SetPosition(m_tnStart.localPosition.x + m_fCurTimeBarPosition);
            //타임바의 위치를 set한다
        }

        public float GetCurNorValue()
        {
            return m_fCurNorValue;
        }

        public Vector3 GetTimeBarPosition()
        {
            return m_TimeBar.GetPosition();
        }

        /// <summary>
        /// Local x for a fraction: with the start at -100 and a length of 200, 0.25 gives -50.
        /// </summary>
        public float CalPositionX(float fNorValue)
        {
            return m_tnStart.localPosition.x + (m_fTimeBarDistance * fNorValue);
        }

        /// <summary>
        /// The inverse of CalPositionX: a local x on the bar back to a fraction. For example, with
        /// the start at -100 and a length of 200, x 0 gives 0.5.
        /// </summary>
        public float CalTimeScale(float fX)
        {
            return (fX - m_tnStart.localPosition.x) / m_fTimeBarDistance;
        }
    }
}
