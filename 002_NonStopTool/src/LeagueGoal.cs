/*
 * Extends the league for a goal mode where a score of 1000 or more moves the player from the
 * normal board to a separate goal board, entered once with a fixed score of 1000. Ranking loads
 * read both boards and raise the load-done event only after the goal list is fetched and sorted,
 * which is why the base per-list event is silenced here.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon.Data;

public class LeagueGoal : LeagueBase
{
	protected LeagueGoalData m_LeagueGoldData	= null;

	public override void SetInfo(LeagueData leagueData)
	{
		base.SetInfo (leagueData);
		m_LeagueGoldData	= leagueData as LeagueGoalData;
	}

	protected override void SendEventLoadDone()
	{
	}

	protected override IEnumerator SendAddScoreWithPipe(string playerName, string strCUID, int totalScore)
	{
		m_bLoadedLeagueRankingInfo	= false;
		// At or above 1000, the player's row is looked up on the main board and deleted if
		// present, then looked up on the goal board. The goal entry is added only when that second
		// lookup finds nothing, so repeated high scores do not add it again.
		if(totalScore >= 1000)
		{
			yield return StartCoroutine(SendGetMyScore(m_LeagueData.publicCode, playerName));

			// Both lookups write into the same myLeagueScore, so this check reads the main-board
			// result before the goal-board lookup overwrites it.
			if(m_LeagueData.myLeagueScore.playerName != string.Empty)
				yield return SendDelScore(playerName);

			yield return StartCoroutine(SendGetMyScore(m_LeagueGoldData.publicCodeGoal, playerName));

			if(m_LeagueData.myLeagueScore.playerName == string.Empty)
			{
				playerName	= Clean (playerName);
				
				GlobalFuntion.strLocal.Clear();
				GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
				GlobalFuntion.strLocal.Append(m_LeagueGoldData.privateCodeGoal);	// 창조 측에도 추가해서 1000점 이상은 무조건 추가되도록
				GlobalFuntion.strLocal.Append("/add/");
				GlobalFuntion.strLocal.Append(strCUID);	// UID
				GlobalFuntion.strLocal.Append("/1000/0/");
				GlobalFuntion.strLocal.Append(WWW.EscapeURL(playerName));
				
				// name|UID|score|
				WWW www = new WWW(GlobalFuntion.strLocal.ToString());
				yield return www;

				GlobalFuntion.strLocal.Clear();
				GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
				GlobalFuntion.strLocal.Append(m_LeagueData.privateCodeDev);
				GlobalFuntion.strLocal.Append("/add/");
				GlobalFuntion.strLocal.Append(strCUID);	// UID
				GlobalFuntion.strLocal.Append("/");	
				GlobalFuntion.strLocal.Append(totalScore);
				GlobalFuntion.strLocal.Append("/");
				int nDevice = 0;
				nDevice = 1;
				GlobalFuntion.strLocal.Append((int)Application.systemLanguage*100 + nDevice);
				GlobalFuntion.strLocal.Append("/");
				GlobalFuntion.strLocal.Append(WWW.EscapeURL(playerName + "(" + SystemInfo.operatingSystem + ")"));		// name
				
				// name|UID|score|
				www = new WWW(GlobalFuntion.strLocal.ToString());
				yield return www;
			}

			m_bLoadedLeagueRankingInfo	= true;
		}
		else
		{
			yield return base.SendAddScoreWithPipe(playerName, strCUID, totalScore);
			m_bLoadedLeagueRankingInfo	= true;
		}
	}

	override protected IEnumerator SendGetScores(string playerUID)
	{
		yield return base.SendGetScores(playerUID);

		// The base load ends by setting the flag true, so it is set false again while the
		// goal-board requests run.
		m_bLoadedLeagueRankingInfo	= false;

		if(m_LeagueData.myLeagueScore.playerName == string.Empty)
		{
			// A player missing from the main board may be on the goal board instead; if found
			// there, that row replaces the empty one.
			yield return StartCoroutine(SendGetMyScore(m_LeagueGoldData.publicCodeGoal, playerUID));
			if(m_LeagueData.myLeagueScore.playerName != string.Empty)
			{
				stLeagueScore	myScore	= m_LeagueData.myLeagueScore;
				myScore.rank	= -99;	// 1000점 넘어가서 rank 가 없는 경우
				m_LeagueData.myLeagueScore	= myScore;
			}
		}

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
		GlobalFuntion.strLocal.Append(m_LeagueGoldData.publicCodeGoal);
		GlobalFuntion.strLocal.Append("/pipe");
		
		WWW www = new WWW(GlobalFuntion.strLocal.ToString());
		yield return www;
		
		ToScoreList(m_LeagueGoldData.listLeagueScoreGoal, www.text);
		// Goal entries are ordered by record time, earliest first; entries whose date failed to
		// parse keep DateTime.MinValue and sort to the front.
		m_LeagueGoldData.listLeagueScoreGoal.Sort(delegate(stLeagueScore x, stLeagueScore y)
		{
			return x.dateRecord.CompareTo(y.dateRecord);
		});
		
		m_bLoadedLeagueRankingInfo	= true;
		
		if(OnEventLoadDone != null)
			OnEventLoadDone(m_LeagueData.strLeagueID);
	}
}
