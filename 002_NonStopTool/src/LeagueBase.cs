/*
 * Talks to a pipe-delimited leaderboard web service for one league. Scores are posted with add
 * requests, and ranking loads fetch the player's own row and then the whole board, parsing each
 * line into stLeagueScore values stored on the shared LeagueData. Requests run as coroutines on
 * this MonoBehaviour and build their URLs in the shared GlobalFuntion.strLocal builder, clearing
 * it first each time. m_bLoadedLeagueRankingInfo acts as a not-busy flag that callers check before
 * starting another load, and the load-done event fires only once the board list has been parsed.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon.Data;
using System;
using System.Globalization;

public class LeagueBase : MonoBehaviour
{
	protected LeagueData	m_LeagueData	= null;

	protected NonStopEventListenerStringParam 	OnEventLoadDone;

	// http://dreamlo.com/lb/reference
	protected string		dreamloWebserviceURL    = "http://dreamlo.com/lb/";
	/// <summary>
	/// Starts true so the first ranking request is accepted; SendGetScores holds it false while its
	/// two requests are in flight.
	/// </summary>
	protected bool			m_bLoadedLeagueRankingInfo = true;

	public void SetEvent(NonStopEventListenerStringParam eventLoadDone)
	{
		OnEventLoadDone = eventLoadDone;
	}

	virtual public void SetInfo(LeagueData leagueData)
	{
		m_LeagueData	= leagueData;
	}

	public void AddScoreWithPipe(string playerName, string strUID, int totalScore)
	{
		StartCoroutine(SendAddScoreWithPipe(playerName, strUID, totalScore));
	}

	public void GetScores(string strUID)
	{
		StartCoroutine(SendGetScores(strUID));
	}

	public string GetLeagueID()
	{
		if(m_LeagueData == null)
			return string.Empty;

		return m_LeagueData.strLeagueID;
	}

	public bool IsLoadedLeagueRankingInfo()
	{
		return m_bLoadedLeagueRankingInfo;
	}

	virtual protected void SendEventLoadDone()
	{
		if(OnEventLoadDone != null)
			OnEventLoadDone(m_LeagueData.strLeagueID);
	}

	/// <summary>
	/// Removes the characters that would split a URL path segment or a returned record field, so a
	/// name like a/b|c is sent as abc.
	/// </summary>
	protected string Clean(string s) 
	{
		s = s.Replace("/", string.Empty);
		s = s.Replace("|", string.Empty);
		return s;
	}

	protected string[] ToStringArray(string strLB)
	{
		if(strLB == null) return null;
		if(strLB == string.Empty) return null;

		// Each board line is one record; RemoveEmptyEntries drops the blank entry left after a
		// trailing newline.
		string[] SplitType = new string [] { "\n" };
		string[] userArray = strLB.Split(SplitType, StringSplitOptions.RemoveEmptyEntries);
		
		return userArray;
	}

	virtual protected void ToMyScore(string strLB)
	{
		// Record fields are name|score|seconds|UID|date|rank, and any missing trailing field keeps
		// its default. An empty response leaves playerName empty, which callers treat as no row
		// found.
		string[] userSub = strLB.Split('|');

		stLeagueScore	myLeagueScore;
		myLeagueScore.playerName	= userSub[0];
		myLeagueScore.score			= 0;
		myLeagueScore.seconds		= 0;
		myLeagueScore.strUID		= string.Empty;
		myLeagueScore.rank			= -1;
		myLeagueScore.dateRecord	= DateTime.MinValue;

		if(userSub.Length > 1)
			myLeagueScore.score		= userSub[1].ToInt();

		if(userSub.Length > 2)
			myLeagueScore.seconds	= userSub[2].ToInt();

		if(userSub.Length > 3)
			myLeagueScore.strUID	= userSub[3];

		if(userSub.Length > 4)
			System.DateTime.TryParse(userSub[4], CultureInfo.InvariantCulture, DateTimeStyles.None, out myLeagueScore.dateRecord);

		// The service rank is stored plus one, so a field of 0 becomes rank 1; without that field
		// the own-score rank stays -1.
		if(userSub.Length > 5)
			myLeagueScore.rank	= (userSub[5].ToInt() + 1);

		m_LeagueData.myLeagueScore	= myLeagueScore;
	}

	virtual protected void ToScoreList(List<stLeagueScore> listLeagueScore, string strLB)
	{
		listLeagueScore.Clear();

		string[] userArray = ToStringArray(strLB);
		if(userArray == null) return;

		int nLength			= userArray.Length;
		if(nLength <= 0) return;

		for(int i=0; i < nLength; ++i)
		{
			string[] userSub = userArray[i].Split('|');

			stLeagueScore	leagueScore;
			leagueScore.playerName	= userSub[0];
			leagueScore.score		= 0;
			leagueScore.seconds		= 0;
			leagueScore.strUID		= string.Empty;
			// List entries default to rank 0 rather than the -1 used for the player's own row.
			leagueScore.rank		= 0;
			leagueScore.dateRecord	= DateTime.MinValue;

			if(userSub.Length > 1)
				leagueScore.score	= userSub[1].ToInt();

			if(userSub.Length > 2)
				leagueScore.seconds	= userSub[2].ToInt();

			if(userSub.Length > 3)
				leagueScore.strUID	= userSub[3];	

			if(userSub.Length > 4)
				System.DateTime.TryParse(userSub[4], CultureInfo.InvariantCulture, DateTimeStyles.None, out leagueScore.dateRecord);

			if(userSub.Length > 5)
				leagueScore.rank	= (userSub[5].ToInt() + 1);
				
			listLeagueScore.Add(leagueScore);
		}

		// Fires only after a non-empty parse; the early returns above leave the list cleared and
		// send no event.
		SendEventLoadDone();
	}
	
	#region dreamlo_web_service
	
	virtual protected IEnumerator SendAddScoreWithPipe(string playerName, string strCUID, int totalScore)
	{
		playerName	= Clean (playerName);

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
		GlobalFuntion.strLocal.Append(m_LeagueData.privateCode);
		GlobalFuntion.strLocal.Append("/add/");
		GlobalFuntion.strLocal.Append(strCUID);	// UID
		GlobalFuntion.strLocal.Append("/");	
		GlobalFuntion.strLocal.Append(totalScore);
		GlobalFuntion.strLocal.Append("/0/");
		GlobalFuntion.strLocal.Append(WWW.EscapeURL(playerName));		// name

		// name|UID|score|
		WWW www = new WWW(GlobalFuntion.strLocal.ToString());
		yield return www;

		// The second post waits for the first to finish, and the builder is cleared again because
		// the first URL is still in it.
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
		// The seconds field carries the system language enum value times 100 plus the device
		// number, so an enum value of 10 gives 1001. The name has the operating system appended in
		// parentheses.
		GlobalFuntion.strLocal.Append((int)Application.systemLanguage*100 + nDevice);
		GlobalFuntion.strLocal.Append("/");
		GlobalFuntion.strLocal.Append(WWW.EscapeURL( playerName + "(" + SystemInfo.operatingSystem + ")"));		// name

		// name|UID|score|
		www = new WWW(GlobalFuntion.strLocal.ToString());
		yield return www;
	}
	
	virtual protected IEnumerator SendDelScore(string playerUID)
	{
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
		GlobalFuntion.strLocal.Append(m_LeagueData.privateCode);
		GlobalFuntion.strLocal.Append("/delete/");				// Uniq ID
		GlobalFuntion.strLocal.Append(playerUID);
		WWW www = new WWW(GlobalFuntion.strLocal.ToString());
		yield return www;
	}
	
	protected IEnumerator SendGetMyScore(string strPublicCode, string playerUID)
	{
		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
		GlobalFuntion.strLocal.Append(strPublicCode);
		GlobalFuntion.strLocal.Append("/pipe-get/");
		GlobalFuntion.strLocal.Append(playerUID);

		WWW www = new WWW(GlobalFuntion.strLocal.ToString());
		yield return www;

		ToMyScore(www.text);
	}

	virtual protected IEnumerator SendGetScores(string playerUID)
	{
		m_bLoadedLeagueRankingInfo	= false;

		// The own-score lookup finishes before the board fetch, so myLeagueScore is already set
		// when ToScoreList raises the load-done event.
		yield return StartCoroutine(SendGetMyScore(m_LeagueData.publicCode, playerUID));

		GlobalFuntion.strLocal.Clear();
		GlobalFuntion.strLocal.Append(dreamloWebserviceURL);
		GlobalFuntion.strLocal.Append(m_LeagueData.publicCode);
		GlobalFuntion.strLocal.Append("/pipe");
		
		WWW www = new WWW(GlobalFuntion.strLocal.ToString());
		yield return www;

		ToScoreList(m_LeagueData.listLeagueScore, www.text);

		m_bLoadedLeagueRankingInfo	= true;
	}
	
	#endregion // dreamlo_web_service
}
