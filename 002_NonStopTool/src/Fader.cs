/*
 * Interpolates a float from a start value to an end value over a set duration, shaped by a
 * TelrariaMath easing curve. Start arms a run, and Update is called each frame with the frame's
 * elapsed seconds to advance it. Callers read the current value, or GetDeltaValue for the change
 * made by the last Update. ForceEnd puts every value except the ease type back to the idle state
 * at 1.0.
 */
using UnityEngine;
using Telraria;
public class Fader
{
	float m_fStartValue = 1.0f;
	float m_fEndValue = 1.0f;
	float m_fCurValue = 1.0f;
	float m_fDeltaValue = 0.0f;
	float m_fFadeTime = 0.0f;
	float m_fElapsedTime = 0.0f;
	bool m_bDoing = false;
	TelrariaMath.EaseType m_eEaseType = TelrariaMath.EaseType.linear;
	public Fader() {
		
	}
	void Init()
	{
		m_fStartValue = 1.0f;
		m_fEndValue = 1.0f;
		m_fCurValue = 1.0f;
		m_fDeltaValue = 0.0f;
		m_fFadeTime = 0.0f;
		m_fElapsedTime = 0.0f;
		m_bDoing = false;
	}
	public void Update( float fDeltaTime )
	{
		if(m_bDoing == false)
			return;

		m_fElapsedTime += fDeltaTime;
		// t is the fraction of the duration elapsed: Start(0, 10, 2) followed by Update(0.5) gives
		// t = 0.25. It is clamped to 1 so an overshooting frame lands exactly on the end value.
		float t = m_fElapsedTime / m_fFadeTime;
		if(t > 1.0f)
			t = 1.0f;

		float beforeVal = m_fCurValue;
		m_fCurValue = TelrariaMath.EasingCurves(m_fStartValue, m_fEndValue, t, m_eEaseType);
		// The delta is measured against the value from the previous Update. This is the value
		// Start set, or the one SetCurValue wrote.
		m_fDeltaValue = m_fCurValue - beforeVal;

		if(m_fElapsedTime >= m_fFadeTime) {
			m_bDoing = false;
		}
	}
	public void Start(float fStartValue, float fEndValue, float fTime, TelrariaMath.EaseType eEaseType = TelrariaMath.EaseType.linear)
	{
		m_fStartValue = fStartValue;
		m_fEndValue = fEndValue;
		m_fCurValue = fStartValue;
		m_fFadeTime = fTime;
		m_fElapsedTime = 0.0f;
		m_fDeltaValue = 0.0f;
		m_eEaseType = eEaseType;
		// A zero or negative time becomes a tiny positive duration. That avoids dividing by zero,
		// and the first Update reaches t = 1 and finishes.
		if(m_fFadeTime <= 0.0f) {
			m_fFadeTime = 0.0001f;//아주 작은값을 만들어서 Fade가 진행되게함
		}
		m_bDoing = true;
	}
	/// <summary>
	/// While a run is active, the next Update recomputes the value from start, end and t, so the
	/// value set here only lasts until then.
	/// </summary>
	public void SetCurValue(float fValue)
	{
		m_fCurValue = fValue;
	}
	public float GetCurValue()
	{
		return m_fCurValue;
	}
	public float GetDeltaValue()
	{
		return m_fDeltaValue;
	}
	public float GetEndValue()
	{
		return m_fEndValue;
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
