/*
 * Shows the daily attendance popup and plays today's reward reveal. SetInfo with a time span may
 * reset the streak, fills the list with today marked, and then starts ShowAttendanceReward. That
 * coroutine opens today's item and then each of its rewards in turn. For each reward it lets
 * OnEventReward pick an item and records that pick. It then waits for the time zone, advances the
 * reward day, stores the next reward date and saves. While it runs, Close and the Android key
 * handler return at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAttendance : UIPopUp
{
	//-------------------------------------
	private PlayerGameInfo				m_getGameInfo;

	public UIAttendanceList				m_ListAttendance;

	//-------------------------------------
	private bool						m_bShowAttendanceReward = false;


	/// <summary>
	/// Called once per opened reward with that reward's item data and count; a non-null ItemInfo
	/// replaces the shown icon and is stored as that day's pick.
	/// </summary>
	private NonStopEventListeneItemDataDoubleParamItemInfo	OnEventReward;

	override public UI_ID GetPopUIID()
	{
		return UI_ID.UI_ATTENDANCE;
	}
	
	override protected void SetLocalize()
	{
		m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Attendance_Name");
		m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Attendance_Description");
	}

	public override void OnLanguageChange()
	{
		base.OnLanguageChange();
	}

	public void SetEvent(NonStopEventListeneItemDataDoubleParamItemInfo eventReward)
	{
		OnEventReward = eventReward;
	}

	public void SetInfo(PlayerGameInfo gameInfo)
	{
		m_getGameInfo = gameInfo;

		m_ListAttendance.SetInfo(gameInfo);
	}

	public void SetInfo(PlayerGameInfo gameInfo , System.TimeSpan timeSpan)
	{
		//출석 체크 보상에 대한 정보
		m_getGameInfo = gameInfo;
		//초기 출석체크 리스트 정보
		var attendanceTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Attendance);

		// The streak restarts after a gap of two or more days, or once every table day has been
		// claimed; with a 7-row table and m_nRewardLastDay of 7, it goes back to 0 and day 1
		// becomes today.
		if( timeSpan.TotalDays  >= 2 
		   || gameInfo.GetAttendanceInfo().m_nRewardLastDay >= attendanceTable.Count )
		{
			gameInfo.GetAttendanceInfo().m_nRewardLastDay = 0;
			gameInfo.GetAttendanceInfo().m_listRewarded.Clear();
		}

		m_ListAttendance.SetInfo(gameInfo , true);
		StartCoroutine(ShowAttendanceReward());
	}

	IEnumerator ShowAttendanceReward()
	{
		m_bShowAttendanceReward = true;
		yield return new WaitForSeconds(1.0f);

		UIAttendanceItem todayItem = m_ListAttendance.GetTodayAttendanceItem();
		if( todayItem != null)
		{
			todayItem.SetOpen();
			UnitySingleton<AudioManager>.Instance.SoundPlay("FX_attendance");

			List<UIAttendanceRewardItem> rewardItem = todayItem.GetAttendanceRewardItem();
		
			int itemCount = rewardItem.Count;

			for(int i = 0; i < itemCount; ++i)
			{
				yield return new WaitForSeconds(0.5f);

				rewardItem[i].SetOpen();

				if( OnEventReward != null )
				{
                    ItemInfo rewardPickItem = OnEventReward.Invoke(rewardItem[i].GetRewardItemData(), rewardItem[i].GetRewardItemCount());

					if( rewardPickItem != null )
					{
						rewardItem[i].SetItemInfo( rewardPickItem.GetItemIndex() );

						CItemBaseInfo tempItemInfo = new CItemBaseInfo();
						tempItemInfo.m_nDataIndex = rewardPickItem.GetItemIndex();
						// m_CUID stores the 1-based day the pick belongs to, which
						// UIAttendanceItem.SetRewardedItem compares with its day number; +1 is
						// needed because m_nRewardLastDay is only advanced after the reveal.
						tempItemInfo.m_CUID =
							m_getGameInfo.GetAttendanceInfo().m_nRewardLastDay+1;

						m_getGameInfo.GetAttendanceInfo().m_listRewarded.Add(tempItemInfo);
					}
				}
			}
		}

		UnitySingleton<TimeManager>.Instance.UpdateTimeZone();
		
		yield return new WaitForSeconds(0.5f);
		
		// Polls once per frame until TimeManager reports the zone loaded, so the next reward date
		// below uses the refreshed UTC time.
		while( !UnitySingleton<TimeManager>.Instance.IsLoadedTimeZone())
		{
			yield return null;
		}

		m_getGameInfo.GetAttendanceInfo().m_nRewardLastDay += 1;
		DateTime rewardTime = UnitySingleton<TimeManager>.Instance.GetCurUtcTimeZone();

		// Keeps only the date and sets the time to midnight UTC on the current day.
		m_getGameInfo.GetAttendanceInfo().m_NextRewardDate = new DateTime(rewardTime.Year , rewardTime.Month , rewardTime.Day , 0 , 0 , 0 , DateTimeKind.Utc);

		m_getGameInfo.SaveData();

		m_bShowAttendanceReward = false;
	}
	
	public override void Close()
	{
		// Blocks closing until the coroutine clears the flag, so the reward day and save are
		// always reached.
		if( m_bShowAttendanceReward == true)
			return;

		base.Close();
	}
	
	public override void UpdateAndroidKey( AndroidKeyReult keyState )
	{
		if( m_bShowAttendanceReward == true)
			return;
		
		base.UpdateAndroidKey( keyState );
	}
}
