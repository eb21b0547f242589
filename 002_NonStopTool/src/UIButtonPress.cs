/*
 * Passes each press (true) and release (false) received in OnPress to the registered callback.
 */
using UnityEngine;

public class UIButtonPress : MonoBehaviour
{
	private bool m_bPressed;
	private NonStopEventListenerBoolParam OnCallBackEvent;

	public void SetEvent(NonStopEventListenerBoolParam	callBack)
	{
		OnCallBackEvent = callBack;
	}

	void OnPress (bool isPressed)
	{
		if (isPressed)
		{
			m_bPressed = true;
		}
		else
		{
			m_bPressed = false;
		}


		if( OnCallBackEvent != null )
		{
			OnCallBackEvent(m_bPressed);
		}
	}
}
