/*
 * While held, fires the callback repeatedly once the initial delay has passed, using unscaled time
 * so the repeats continue while Time.timeScale is zero. Releasing resets both timers, so each hold
 * waits the full delay again.
 */
using UnityEngine;

public class UIButtonPressed : MonoBehaviour
{
	private bool m_bPressed;

	//----------------------------
	// 누르고 있다면...
	// Pressed 시간 이후부터... AutoCallBackTime 마다 CallBack 호출
	//----------------------------
	public float m_PreesedTime= 0.3f;
	public float m_AutoCallBackTime = 0.1f;

	private float m_fElapsedPressTime;
	private float m_fElapsedAutoCallBackTime;

	private NonStopEventListener OnCallBackEvent;

	public void SetEvent(NonStopEventListener	callBack)
	{
		OnCallBackEvent = callBack;
	}

	private void Update()
    {
		if (!m_bPressed)
		{
			return;
		}

		m_fElapsedPressTime += Time.unscaledDeltaTime;
		if( m_fElapsedPressTime >= m_PreesedTime)
		{
			// Clamping at the delay keeps it passed for the rest of the hold. Example with the
			// defaults: the first callback comes about 0.4 s after the press, then one every 0.1
			// s; the repeat timer resets to zero, which drops any overshoot.
			m_fElapsedPressTime = m_PreesedTime;

			m_fElapsedAutoCallBackTime += Time.unscaledDeltaTime;
			if( m_fElapsedAutoCallBackTime >= m_AutoCallBackTime )
			{
				if( OnCallBackEvent != null )
				{
					OnCallBackEvent();
				}
				m_fElapsedAutoCallBackTime = 0f;
			}
		}
	}


	void OnPress (bool isPressed)
	{
		if (isPressed)
		{
			m_bPressed = true;
		}
		else
		{
			m_fElapsedPressTime = 0;
			m_fElapsedAutoCallBackTime = 0f;
			m_bPressed = false;
		}
	}
}
