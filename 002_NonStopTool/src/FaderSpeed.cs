/*
 * Moves a float by a fixed speed per second until it reaches the end value. Update adds speed ×
 * frame time and records the step. The run stops, snapping to the end, as soon as the value is at
 * or below the end value. Example: Start(10, 0, -5), then two Update(1) calls give 5 and then 0,
 * which ends the run.
 */
using UnityEngine;

public class FaderSpeed
{
	float m_fEndValue = 1.0f;
	float m_fCurValue = 1.0f;
	float m_fDeltaValue = 0.0f;
	float m_fFadeSpeed = 0.0f;
	bool m_bDoing = false;
	public FaderSpeed() {
		
	}
	private void Init()
	{
		m_fEndValue = 1.0f;
		m_fCurValue = 1.0f;
		m_fDeltaValue = 0.0f;
		m_fFadeSpeed = 0.0f;
		m_bDoing = false;
	}
	public void Update( float fDeltaTime )
	{
		if(m_bDoing == false)
			return;

		float fValue = m_fFadeSpeed * fDeltaTime;
		float beforeVal = m_fCurValue;
		m_fCurValue+= fValue;
		// The delta is taken before the snap below, so on the final frame it is the full step, not
		// the distance actually moved to the end value.
		m_fDeltaValue = m_fCurValue - beforeVal;

		if(m_fEndValue >= m_fCurValue) {
			m_fCurValue = m_fEndValue;
            m_bDoing = false;
		}
	}

	public void Start(float fStartValue, float fEndValue, float fSpeed)
	{
		m_fEndValue = fEndValue;
		m_fCurValue = fStartValue;
		m_fFadeSpeed = fSpeed;
		m_fDeltaValue = 0.0f;
		m_bDoing = true;
	}
	public void SetSpeed(float fSpeed)
	{
		m_fFadeSpeed = fSpeed;
	}
	public float GetCurValue()
	{
		return m_fCurValue;
	}
	public float GetDeltaValue()
	{
		return m_fDeltaValue;
	}
	/// <summary>
	/// Positive while the value is still above the end value, and zero once the run has snapped.
	/// </summary>
	public float GetValueGap() 
	{
		return m_fCurValue - m_fEndValue;
	}
	public float GetCurSpeed() 
	{
		return m_fFadeSpeed;
	}
	public bool IsDoing()
	{
		return m_bDoing;
	}

	public void ForceEnd()
	{
		Init();
	}
}
