/*
 * Moves a float toward an end value at a maximum speed, then eases the speed toward zero over the
 * last part of the distance. The direction comes from the sign of end minus start. Update works
 * out the remaining distance each frame; inside the final fSpeedDownRate share of the total
 * distance, it passes the progress through that share into EasingCurves, going from max speed to
 * 0. The run ends, snapping to the end, when the speed falls below 10 or the value reaches or
 * passes the end value.
 */
using UnityEngine;


//속도를 점점 줄여가는 옵션을 추가한 FaderSpeed


public class FaderSpeed2
{
	
	float m_fEndValue = 1.0f;
	float m_fCurValue = 1.0f;
	float m_fDeltaValue = 0.0f;
	float m_fFadeSpeed = 0.0f;
	float m_fDisValue = 0.0f;
	float m_fSpeedDownRate = 0.0f;
	float m_fMoveDir = 1.0f;

	Telraria.TelrariaMath.EaseType m_eEaseType = Telraria.TelrariaMath.EaseType.linear;//easeType

	bool m_bDoing = false;
	public FaderSpeed2() {
		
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

		//남은 거리에 따른 속도 변화
		float fSpeed = Mathf.Abs(m_fEndValue - m_fCurValue);
		float fBackUpSpeed = m_fFadeSpeed;
		// fRate is the share of the total distance already covered, from 0 at the start to 1 at
		// the end.
		float fRate = 1.0f - fSpeed / m_fDisValue;
		if( fRate >= 1.0f - m_fSpeedDownRate )
		{
			// The progress is re-measured within the slowdown zone. With distance 100 and rate
			// 0.2, the zone begins at 20 remaining, and at 10 remaining fRate = 1 - 10/20 = 0.5.
			fRate = 1.0f - fSpeed / ( m_fDisValue * m_fSpeedDownRate );
			fSpeed = Telraria.TelrariaMath.EasingCurves(m_fFadeSpeed, 0.0f, fRate, m_eEaseType);
			fBackUpSpeed = fSpeed;
		}


		float fValue = fBackUpSpeed * fDeltaTime;
		float beforeVal = m_fCurValue;
		m_fCurValue+= fValue * m_fMoveDir;
		m_fDeltaValue = m_fCurValue - beforeVal;

		// Because the eased speed approaches zero near the end, the speed threshold of 10 ends the
		// run. The direction checks catch an overshoot past the end value.
		if( fBackUpSpeed < 10.0f || (m_fEndValue >= m_fCurValue && m_fMoveDir == -1 || m_fEndValue <= m_fCurValue && m_fMoveDir == 1) ) {
			m_fCurValue = m_fEndValue;
            m_bDoing = false;
		}
	}

	public void Start(float fStartValue, float fEndValue, float fMaxSpeed, float fSpeedDownRate, Telraria.TelrariaMath.EaseType eEaseType = Telraria.TelrariaMath.EaseType.linear)
	{
		m_fMoveDir = 1.0f;
		if(fEndValue - fStartValue < 0.0f)
		{
			m_fMoveDir = -1.0f;
		}

		m_fEndValue = fEndValue;
		m_fCurValue = fStartValue;
		m_fFadeSpeed = fMaxSpeed;
		m_fSpeedDownRate = fSpeedDownRate;
		m_fDeltaValue = 0.0f;
		// If start equals end this is zero, so fRate becomes NaN and the slowdown branch is
		// skipped. The end check then stops the run on the first Update.
		m_fDisValue = Mathf.Abs(fEndValue - fStartValue);

		m_eEaseType = eEaseType;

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
