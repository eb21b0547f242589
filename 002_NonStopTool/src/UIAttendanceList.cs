/// <summary>
/// Builds one UIAttendanceItem for each Attendance table row, in table order, and reuses items the
/// list already holds. It marks which day is today and which days are claimed. It can also return
/// the item flagged as today. In the reuse branch nIndex is advanced before SetInfo, so the day
/// number passed on is one more than the item's list index.
/// </summary>
public class UIAttendanceList : UIListBase
{
	public void SetInfo(PlayerGameInfo gameInfo , bool bTodayReward = false)
	{
		float scrollBarPosX = 0f;
		float scrollBarPosY = 0f;
        int nIndex = 0;

		var attendanceTable = NonStopDataManager.GetMethod().GetTable(nonstopCommon.Data.Engine.rtDataEnum.TABLE.Attendance);

		int nRewardedCount = gameInfo.GetAttendanceInfo().m_nRewardLastDay;
		
		// Today is the day after the last claimed one, wrapping around; with 7 rows, 3 claimed
		// gives day 4 and 7 claimed gives (7 % 7) + 1 = 1.
		if( bTodayReward == true)
			nRewardedCount = (gameInfo.GetAttendanceInfo().m_nRewardLastDay % attendanceTable.Count)+1;	

        foreach (var temp in attendanceTable)
        {
            var attendanceData = (nonstopCommon.Data.rtDataAttendance)temp.Value;

            UIAttendanceItem attendanceItem = (UIAttendanceItem)GetItem(nIndex);
            if (attendanceItem == null)
            {
                attendanceItem = (UIAttendanceItem)CreateItem(nIndex.ToString(), 
				                                              ref nIndex, 
				                                              ref scrollBarPosX, 
				                                              ref scrollBarPosY);
            }
            else
            {
                RUITools.SetActive(attendanceItem, true);
                ++nIndex;
            }


			// A day counts as claimed when at least one day is claimed and its number is not above
			// m_nRewardLastDay.
			attendanceItem.SetInfo(attendanceData , 
			                       nIndex , 
			                       nRewardedCount == nIndex , 
			                       (gameInfo.GetAttendanceInfo().m_nRewardLastDay > 0 && gameInfo.GetAttendanceInfo().m_nRewardLastDay >= nIndex ));

			attendanceItem.SetRewardedItem(gameInfo.GetAttendanceInfo());
		}
	}

	/// <summary>
	/// Returns the first item flagged as today, or null if none is.
	/// </summary>
	public UIAttendanceItem GetTodayAttendanceItem()
	{
		for(int i = m_listItem.Count , j =0 ;j< i ; ++j)
		{
			UIAttendanceItem attendanceItem = (UIAttendanceItem) m_listItem[j];
			if( attendanceItem.IsTodayAttendance() == true)
				return attendanceItem;
		}

		return null;
	}
}
