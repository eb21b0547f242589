/*
 * Popup that closes itself after m_AlramData.m_fCloseTime seconds and can fade its panel in and
 * out. A Fader sets m_panel.alpha linearly over 0.5 s. The close timer pauses while a fade runs or
 * the popup is closing, and a fade that finishes while closing calls OnCloseAnimationComplete.
 */
using Newtonsoft.Json;
using UnityEngine;

public class UIAlram : UIPopUp
{
	protected stAlramData m_AlramData;
	public Animator m_AlramAnimator;
	public UIPanel m_panel;

	protected float m_fCloseElapsedTime;

	protected Fader m_faderAni = new Fader();

	protected override void SetLocalize()
	{
	}

	public override void UpdateAndroidKey(AndroidKeyReult keyState)
	{
		
	}


	public override void Init(NonStopEventListenerPopUpUIParam eventClose)
	{
		base.Init(eventClose);

		if( m_AlramAnimator != null )
		{
			// When an alarm animator is assigned, it takes the place of the base popup animator.
			m_PopupAnimator = m_AlramAnimator;
		}
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

		if( m_panel != null )
		{ 
			// Resets to full alpha and a zero timer, and ends any fade left from an earlier
			// showing.
			m_panel.alpha = 1;
		}
		m_fCloseElapsedTime = 0;
		m_faderAni.ForceEnd();
	}

	protected override void OpenAnimation()
	{
		if( m_AlramData.m_eOpenType == AlramOpenAniType.AOAT_Fade)
		{
			m_faderAni.Start(0, 1, 0.5f, TelrariaMath.EaseType.linear);
			// Applied at once, so the panel starts from the fader's current value rather than the
			// alpha that OpenWindow set.
			m_panel.alpha = m_faderAni.GetCurValue();
		}
		else
		{
			base.OpenAnimation();
		}
	}

	protected override void CloseAnimation()
	{
		m_faderAni.Start(1, 0, 0.5f, TelrariaMath.EaseType.linear);
	}

	//-------------------------------------------------
	protected override void OpenSound()  { }
	protected override void CloseSound() { }
	//-------------------------------------------------

	protected virtual void Update()
	{
		UpdateCloseTime();

		if( m_faderAni.IsDoing())
		{
			m_faderAni.Update( Time.deltaTime );
			m_panel.alpha = m_faderAni.GetCurValue();
			if( !m_faderAni.IsDoing() && m_bClosing )
			{
				OnCloseAnimationComplete();
			}
		}
	}

	protected void UpdateCloseTime()
	{
		if( m_faderAni.IsDoing() || m_bClosing )
		{
			return;
		}

		m_fCloseElapsedTime += Time.deltaTime;

		float fCheckTime = m_AlramData.m_fCloseTime;

		// Example: with a close time of 3, Close runs on the first frame where the elapsed time
		// reaches 3 s; a close time of 0 closes on the first timed frame.
		if( m_fCloseElapsedTime >= fCheckTime )
		{ 
			Close();
		}
	}


	public virtual void SetAlramData(stAlramData setData)
	{
		m_AlramData = setData;
	}

	public stAlramData GetAlramData()
	{
		return m_AlramData;
	}
}
