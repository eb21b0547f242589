using UnityEngine;

public class TestDebug : MonoBehaviour
{
	public UILabel  m_CheckFrameLabel;

	// The updateInterval variable defines how often the FPS counter will update. (seconds)
	public float updateInterval = 0.5F;

	// Accumulated FPS for time interval above.
	private float accum = 0;
	// Frames drawn during the current period.
	private int frames = 0;
	// Time left for the current accumulation before a new FPS display value.
	private float timeleft; 

	private bool		m_bActive = true;

	void	Start()
	{
		m_CheckFrameLabel.gameObject.SetActive(m_bActive);

		timeleft = updateInterval;
		m_CheckFrameLabel.text = "Checking...";
	}
	
	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Sums per-frame rates scaled by timeScale and averages them over the interval. For
		// example, 30 frames of 1/60 s at timeScale 1 give 1800 / 30 = 60 FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;

			GlobalFuntion.strLocal.Clear();
			GlobalFuntion.strLocal.AppendFormat("{0:F2} FPS", fps);
			m_CheckFrameLabel.text = GlobalFuntion.strLocal.ToString();

			// Below 10 shows red, 10 to under 30 shows yellow, and 30 or more shows green.
			if(fps < 10)
				m_CheckFrameLabel.color = Color.red;
			else if(fps < 30)
				m_CheckFrameLabel.color = Color.yellow;
			else
				m_CheckFrameLabel.color = Color.green;
			// Resets to the full interval, discarding any overshoot of timeleft below zero.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

	public void	SetToggle()
	{
	}

	/// <summary>
	/// Reuses the debug popup if it is already open and opens it otherwise. Does nothing without a
	/// PopUpManager.
	/// </summary>
	public static void	SetDebugString(string strDebug)
	{
		if(PopUpManager.Instance == null)
			return;
		
		UIDebugString UI = (UIDebugString)PopUpManager.Instance.GetPopUpUI(UI_ID.UI_DEBUG_STRING);
		if(UI == null || UI.IsOpened() == false)
		{
			UI = (UIDebugString)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_DEBUG_STRING, false);
		}
		
		UI.SetInfo(strDebug);
	}
}
