/*
 * Loads the league schedule as JSON and keeps the leagues whose show time has not passed or whose
 * end was under six hours ago. It creates one league component for each of those leagues that the
 * player belongs to. Parameterless getters and actions act on the first kept league; ID versions
 * search the kept list and return DateTime.MinValue or null when nothing matches. Ranking loads
 * and score posts go only to a joined league component whose previous ranking load has finished;
 * otherwise the request is dropped without notice. The schedule must be loaded before
 * CreateLeague, since components are built only for IDs found in the kept list.
 */
using UnityEngine;
using System.Collections;
using nonstopCommon.Data;
using System.Collections.Generic;

public class LeagueManager : UnitySingleton<LeagueManager>
{
	private loaderLeagueData			m_loaderLeagueDataJson	= new loaderLeagueData();
	private List<LeagueData>			m_listLeagueData		= new List<LeagueData>();
	private List<LeagueBase>			m_listJoinLeague		= new List<LeagueBase>();
	private List<LeagueData>			m_listDoingLeagueData	= new List<LeagueData>();

	public void Init(NonStopEventListener eventDone)
	{
		StartCoroutine(RequestLeagueData(eventDone));
	}

	public IEnumerator RequestLeagueData(NonStopEventListener eventDone)
	{
		WWW www = new WWW("http://league-cdn.example/nonstop_league_2.json");
		yield return www;

		// On a download error only a warning is logged; eventDone is not called and the league
		// lists keep their previous contents.
		if (www.error == null)
		{
			string strLeagueJson = www.text;
			m_loaderLeagueDataJson.StartLoadData(m_listLeagueData, strLeagueJson);

			CreateDoingLeagueData();

			if(eventDone != null)
				eventDone();
		}
		else
		{
			Debug.LogWarning("Patch Fail (" + www.error + ")");
		}
	}

	public void CreateLeague(List<CLeagueData> listLeague)
	{
		// Rebuilding clears the list of components; each call of the single-league overload adds a
		// new child GameObject under this manager.
		m_listJoinLeague.Clear();

		int nCount	= listLeague.Count;
		for(int i=0; i<nCount; ++i)
		{
			CreateLeague(listLeague[i]);
		}
	}

	public void CreateLeague(CLeagueData league)
	{
		if(league == null)
			return;

		LeagueData leagueData	= GetLeagueData(league.m_strLeagueID);
		// Leagues not in the kept list are skipped, so no component is created for them.
		if(leagueData != null)
		{
			GameObject obj			= new GameObject();
			obj.transform.parent	= transform;
			obj.transform.localPosition	= Vector3.zero;
			obj.transform.localScale	= Vector3.one;
			obj.transform.localRotation	= Quaternion.identity;

			LeagueBase newLeage		= null;
			// Goal-type leagues get LeagueGoal so their high scores go to the goal board.
			if(leagueData.leaguType == LeagueType.League_Goal)
				newLeage			= obj.AddComponent<LeagueGoal>();
			else
				newLeage			= obj.AddComponent<LeagueBase>();

			newLeage.SetInfo(leagueData);

			m_listJoinLeague.Add(newLeage);
		}
	}

	public void CreateDoingLeagueData()
	{
		m_listDoingLeagueData.Clear();

		int nCount			= m_listLeagueData.Count;
		for(int i=0; i<nCount; ++i)
		{
			// A league still before its show time is kept; after that, it is kept while it runs
			// and for six hours after its end.
			if((m_listLeagueData[i].showDateTime - TimeManager.Instance.GetCurUtcTimeZone()).TotalSeconds > 0)
			{
				m_listDoingLeagueData.Add(m_listLeagueData[i]);
			}
			else
			{
				System.TimeSpan timeEnd = m_listLeagueData[i].endDateTime - TimeManager.Instance.GetCurUtcTimeZone();
				// The hour test alone already covers the seconds test: a league that ended 3 hours
				// ago gives -3 and is kept, while one that ended 7 hours ago gives -7 and is
				// dropped.
				if(timeEnd.TotalSeconds > 0 || timeEnd.TotalHours > -6)	// 6hour is earn extra rewards
				{
					m_listDoingLeagueData.Add(m_listLeagueData[i]);
				}
			}
		}
	}

	public bool IsJoinLeague(List<CLeagueData> listLeague)
	{
		int nDoingCount		= m_listDoingLeagueData.Count;
		int nJoinCount		= listLeague.Count;
		for(int i=0; i < nDoingCount; ++i)
		{
			for(int j=0; j < nJoinCount; ++j)
			{
				if(m_listDoingLeagueData[i].strLeagueID == listLeague[j].m_strLeagueID)
				{
					System.TimeSpan timeStart = TimeManager.Instance.GetCurUtcTimeZone() - m_listDoingLeagueData[i].startDateTime;
					System.TimeSpan timeEnd   = TimeManager.Instance.GetCurUtcTimeZone() - m_listDoingLeagueData[i].endDateTime;

					// Both bounds are strict, so at exactly the start or end time the player is
					// not counted as in the contest.
					if(timeStart.TotalSeconds > 0 && timeEnd.TotalSeconds < 0)
						return true;	// IN CONTEST
				}
			}
		}
		return false;
	}

	public bool IsJoinedLeague(List<CLeagueData> listLeague)
	{
		int nDoingCount		= m_listDoingLeagueData.Count;
		int nJoinCount		= listLeague.Count;
		for(int i=0; i < nDoingCount; ++i)
		{
			for(int j=0; j < nJoinCount; ++j)
			{
				if(m_listDoingLeagueData[i].strLeagueID == listLeague[j].m_strLeagueID)
				{
					// The first ID match decides the result, even if a later entry in the player's
					// list has the same ID.
					return (listLeague[j].m_bJoinLeague)? true : false;
				}
			}
		}
		return false;
	}

	public LeagueData GetLeagueData()
	{
		if(m_listDoingLeagueData.Count > 0)
			return m_listDoingLeagueData[0];

		return null;
	}

	public LeagueData GetLeagueData(string strLeagueID)
	{
		int nCount = m_listDoingLeagueData.Count;
		for(int i=0; i < nCount; ++i)
		{
			if(m_listDoingLeagueData[i].strLeagueID == strLeagueID)
				return m_listDoingLeagueData[i];
		}
		
		return null;
	}

	public System.DateTime GetLeagueShowDateTime()
	{
		if(m_listDoingLeagueData.Count > 0)
			return GetLeagueShowDateTime(m_listDoingLeagueData[0].strLeagueID);

		return System.DateTime.MinValue;
	}

	public System.DateTime GetLeagueShowDateTime(string strLeagueID)
	{
		int nCount = m_listDoingLeagueData.Count;
		for(int i=0; i < nCount; ++i)
		{
			if(m_listDoingLeagueData[i].strLeagueID == strLeagueID)
				return m_listDoingLeagueData[i].showDateTime;
		}
		
		return System.DateTime.MinValue;
	}

	public System.DateTime GetLeagueStartDateTime()
	{
		if(m_listDoingLeagueData.Count > 0)
			return GetLeagueStartDateTime(m_listDoingLeagueData[0].strLeagueID);

		return System.DateTime.MinValue;
	}

	public System.DateTime GetLeagueStartDateTime(string strLeagueID)
	{
		int nCount = m_listDoingLeagueData.Count;
		for(int i=0; i < nCount; ++i)
		{
			if(m_listDoingLeagueData[i].strLeagueID == strLeagueID)
				return m_listDoingLeagueData[i].startDateTime;
		}

		return System.DateTime.MinValue;
	}

	public System.DateTime GetLeagueEndDateTime()
	{
		if(m_listDoingLeagueData.Count > 0)
			return GetLeagueEndDateTime(m_listDoingLeagueData[0].strLeagueID);

		return System.DateTime.MinValue;
	}

	public System.DateTime GetLeagueEndDateTime(string strLeagueID)
	{
		int nCount = m_listDoingLeagueData.Count;
		for(int i=0; i < nCount; ++i)
		{
			if(m_listDoingLeagueData[i].strLeagueID == strLeagueID)
				return m_listDoingLeagueData[i].endDateTime;
		}

		return System.DateTime.MinValue;
	}

	public void GetLeagueRankingInfo(NonStopEventListenerStringParam eventLoadDone)
	{
		if(m_listDoingLeagueData.Count > 0)
			GetLeagueRankingInfo(m_listDoingLeagueData[0].strLeagueID, eventLoadDone);
	}

	public void GetLeagueRankingInfo(string strLeagueID, NonStopEventListenerStringParam eventLoadDone)
	{
		int nCount = m_listJoinLeague.Count;
		for(int i=0; i < nCount; ++i)
		{
			// Only the first matching idle component is asked, and the callback it is given is the
			// one used when its board finishes loading.
			if(m_listJoinLeague[i].GetLeagueID() == strLeagueID && m_listJoinLeague[i].IsLoadedLeagueRankingInfo() == true)
			{
				m_listJoinLeague[i].SetEvent(eventLoadDone);
				m_listJoinLeague[i].GetScores(PlayerGameInfo.Instance.GetUniqueID());
				break;
			}
		}
	}

	public void SetLeagueScore(int nScore)
	{
		if(m_listDoingLeagueData.Count > 0)
			SetLeagueScore(m_listDoingLeagueData[0].strLeagueID, nScore);
	}

	public void SetLeagueScore(string strLeagueID, int  nScore)
	{
		int nCount = m_listJoinLeague.Count;
		for(int i=0; i < nCount; ++i)
		{
			// A score sent while that league's ranking load is in progress is neither posted nor
			// queued.
			if(m_listJoinLeague[i].GetLeagueID() == strLeagueID && m_listJoinLeague[i].IsLoadedLeagueRankingInfo() == true)
			{
				m_listJoinLeague[i].AddScoreWithPipe(PlayerGameInfo.Instance.GetNickName(), PlayerGameInfo.Instance.GetUniqueID(), nScore);
				break;
			}
		}
	}

	// listParam[0] - Popup, listParam[1] - LeagueID, listParam[2] - DestScore
	public bool IsAbleLeagueReward(List<string> listParam)
	{
		int nCount = listParam.Count;
		// All three entries are needed; with fewer, the reward is never allowed.
		if(nCount > 2)
		{
			LeagueData leagueData	= GetLeagueData(listParam[1]);
			if(leagueData == null)
				return false;

			// The league must be both kept and joined by the player, and the stored league score
			// must reach the target, so a score of 1200 against a target of 1000 returns true.
			CLeagueData cParticipateLeague	= PlayerGameInfo.Instance.GetJoinTheLeague(listParam[1]);
			if(cParticipateLeague == null)	// 개인이 속한 리그가 아님
				return false;

			if(cParticipateLeague.m_nLeagueScore >= listParam[2].ToInt())
				return true;
		}

		return false;
	}

}
