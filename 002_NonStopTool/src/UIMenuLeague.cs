/*
 * Shows the league state on a menu button. CheckNewIcon compares the league start and end times
 * with the current UTC time-zone time. It shows Ready with the time until start, Proceeding with
 * the time until end, or End. The active effect shows only while the league runs, and the new icon
 * only before it starts.
 */
using System;
using nonstopCommon;
using UnityEngine;

public class UIMenuLeague : UIBaseMenu
{
	public GameObject m_objActiveEffect;
	public UILabel m_labelLeagueState;
	public UILabel m_labelRemainTime;

	protected override void Awake()
	{
		base.Awake();

		RUITools.SetActive(m_objActiveEffect, false);
		RUITools.SetLabelText(m_labelLeagueState, string.Empty);
		RUITools.SetLabelText(m_labelRemainTime, string.Empty);
	}

	protected override void CheckNewIcon()
	{
		RUITools.SetLabelText(m_labelRemainTime, string.Empty);

		// Until the time zone is loaded, only the remaining-time label is cleared and the state
		// label keeps its old text.
		if (false == UnitySingleton<TimeManager>.Instance.IsLoadedTimeZone())
		{
			return;
		}

		TimeSpan ts_Start = (UnitySingleton<LeagueManager>.Instance.GetLeagueStartDateTime() - UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone());
        TimeSpan ts_End = (UnitySingleton<LeagueManager>.Instance.GetLeagueEndDateTime() - UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone());

		if (ts_Start.TotalSeconds > 0.0)
        {
			RUITools.SetLabelText(m_labelLeagueState, NonStopDataManager.ToLocalize("$strKey_UI_Ready"));
			RUITools.SetLabelText(m_labelRemainTime, TelrariaFuntion.FormatRemainTime(ts_Start, true, true, true, true, false, false, false, false, false, true, true, false));
        }
        else if (ts_End.TotalSeconds > 0.0)
        {
			RUITools.SetLabelText(m_labelLeagueState, NonStopDataManager.ToLocalize("$strKey_UI_Proceeding"));
			RUITools.SetLabelText(m_labelRemainTime, TelrariaFuntion.FormatRemainTime(ts_End, true, true, true, true, false, false, false, false, false, true, true, false));
		}
		else
		{
			RUITools.SetLabelText(m_labelLeagueState, NonStopDataManager.ToLocalize("$strKey_UI_End"));
		}
		
		// At exactly the start time the label reads Proceeding but the effect stays off, because
		// this test needs a negative start span.
		RUITools.SetActive(m_objActiveEffect, (ts_Start.TotalSeconds < 0.0 && ts_End.TotalSeconds > 0.0));
		RUITools.SetActive(m_objNew, (ts_Start.TotalSeconds > 0.0));
	}
}
