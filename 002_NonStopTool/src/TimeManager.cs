using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The UTC clock the game checks its timers against, and the daily reset times kept per type.
/// The time server is not rebuilt: the device's UTC clock answers its request a frame later.
/// </summary>
public class TimeManager : UnitySingleton<TimeManager>
{
	class ResetTime
	{
		public DateTime m_dtNext;	// next reset, UTC
		public int m_nHour;			// hour of the day (UTC) the reset comes at
	}

	Dictionary<ResetTimeType, ResetTime> m_dicResetTime = new Dictionary<ResetTimeType, ResetTime>();

	bool m_bLoadingTimeZone;
	bool m_bLoadedTimeZone;		// the request finished, with or without success
	bool m_bLoadTimeZoneComplete;	// the request succeeded

	public void Init()
	{
		m_dicResetTime.Clear();
	}

	/// <summary>
	/// Asks for the current UTC time. A request already running is not repeated.
	/// </summary>
	public void UpdateTimeZone()
	{
		if (m_bLoadingTimeZone)
			return;

		StartCoroutine(LoadTimeZone());
	}

	IEnumerator LoadTimeZone()
	{
		m_bLoadingTimeZone = true;
		m_bLoadedTimeZone = false;

		yield return null;

		m_bLoadTimeZoneComplete = true;
		m_bLoadingTimeZone = false;
		m_bLoadedTimeZone = true;
	}

	public bool IsLoadingTimeZone()			{ return m_bLoadingTimeZone; }
	public bool IsLoadedTimeZone()			{ return m_bLoadedTimeZone; }
	public bool IsLoadTimeZoneComplete()	{ return m_bLoadTimeZoneComplete; }

	public DateTime GetCurUtcTimeZone()
	{
		return DateTime.UtcNow;
	}

	public void AddResetTime(ResetTimeType eType, DateTime dtNext, int nHour)
	{
		m_dicResetTime[eType] = new ResetTime { m_dtNext = dtNext, m_nHour = nHour };
	}

	/// <summary>
	/// Negative once the reset time has passed.
	/// </summary>
	public TimeSpan GetResetRemainTime(ResetTimeType eType)
	{
		return m_dicResetTime[eType].m_dtNext - GetCurUtcTimeZone();
	}

	public bool IsResetTimePass(ResetTimeType eType)
	{
		return GetResetRemainTime(eType).TotalSeconds < 0;
	}

	/// <summary>
	/// The next reset is the first reset hour after dtCur: today's if still ahead, else tomorrow's.
	/// </summary>
	public DateTime RefreshResetTime(ResetTimeType eType, DateTime dtCur)
	{
		ResetTime resetTime = m_dicResetTime[eType];
		DateTime dtNext = new DateTime(dtCur.Year, dtCur.Month, dtCur.Day, 0, 0, 0, DateTimeKind.Utc).AddHours(resetTime.m_nHour);
		if (dtNext <= dtCur)
			dtNext = dtNext.AddDays(1);

		resetTime.m_dtNext = dtNext;
		return dtNext;
	}
}
