/*
 * Base for social backends: subclasses implement login, leaderboard requests and profile lookup.
 * This class assembles leaderboard results, reports achievements through UnityEngine.Social, and
 * exposes status flags that SocialManager polls. A subclass passes fetched scores to
 * callbackLeaderBoardScore, which builds one entry per score and requests all their profiles in
 * one call. callbackUserProfiles fills the profiles in by user id, sorts by rank and marks the
 * process done.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public abstract class SocialSystem
{
	/// <summary>
	/// Only returned by GetMyScore here; filling it is left to subclasses.
	/// </summary>
	protected IScore									m_MyScore = null;
	protected bool										m_bSocialAuthenticated = false;
	protected bool										m_bSignInProcessDone = false;
	/// <summary>
	/// Holds the listener given at initialization or login for subclasses to invoke.
	/// </summary>
	protected NonStopEventListener						OnLoginCompleteEvent;

	public abstract void	SocialInitialization(NonStopEventListener loginCompleteEvent);
	public abstract void	SocialLogin(NonStopEventListener loginCompleteEvent);
	public abstract void	SocialLogOut();

	protected abstract void	SocialSignInCallback(bool success);

	public abstract void	SendLeaderBoardScore(int nScore);
	public abstract void	GetMyLeaderBoardScore();
	public abstract bool	GetLeaderBoardScore();
	protected abstract void  	GetUserProfile(string[] userID, NonStopEventListenerstIUserProfilesParam callback);

	public abstract bool		IsSocialAuthenticated();
	public abstract string	GetLeaderBoardID();

	//////////////////////////////////////////
	//	LeaderBoard
	protected List<stLeaderBoardInfo> m_listLeaderBoardInfo = new List<stLeaderBoardInfo>();
	/// <summary>
	/// Starts true, and this class only ever sets it to true in callbackUserProfiles, so clearing
	/// it when a request begins is left to subclasses.
	/// </summary>
	protected bool m_bLeaderBoardProcessDone = true;
	protected void callbackLeaderBoardScore(IScore[] score)
	{
		// Earlier results are discarded on each new score delivery.
		m_listLeaderBoardInfo.Clear();
		
		List<string> listUserid = new List<string>();
		for(int i = 0 ; i < score.Length ; ++i)
		{
			stLeaderBoardInfo boardInfo;
			boardInfo.score = score[i];
			// Profile stays null until a matching profile arrives; an entry with no match keeps
			// null.
			boardInfo.profile = null;
			listUserid.Add(score[i].userID);
			m_listLeaderBoardInfo.Add(boardInfo);
		}
		GetUserProfile(listUserid.ToArray(), new NonStopEventListenerstIUserProfilesParam(callbackUserProfiles));
	}

	protected void callbackUserProfiles(IUserProfile[] profile)
	{
		for(int i = 0 ; i < profile.Length ; ++i)
		{
			for(int j = 0, nCount = m_listLeaderBoardInfo.Count ; j < nCount ; ++j)
			{
				// Every entry whose user id matches receives the profile, so duplicate ids are all
				// filled.
				if(m_listLeaderBoardInfo[j].score.userID == profile[i].id)
				{
					// stLeaderBoardInfo is a value type, so the entry is copied, changed and
					// written back; changing only the copy would be lost.
					stLeaderBoardInfo b = m_listLeaderBoardInfo[j];
					b.profile = profile[i];
					m_listLeaderBoardInfo[j] = b;
				}
			}
		}
		// Ascending rank, e.g. ranks 3, 1, 2 become 1, 2, 3; List.Sort is unstable, so the order
		// of equal ranks is not kept.
		m_listLeaderBoardInfo.Sort(new SortLeaderBoard());
		m_bLeaderBoardProcessDone = true;
	}

	public void ShowLeaderBoardUI()
	{
		UnityEngine.Social.ShowLeaderboardUI();
	}

	public List<stLeaderBoardInfo> GetLeaderBoardInfo()
	{
		return m_listLeaderBoardInfo;
	}

	//	Achievement
	public virtual void SendAchievement(string strAchievementID, float fRate = 100.0f)
	{
		// Silently skipped when not authenticated, with no queueing or retry.
		if(IsSocialAuthenticated() == false)
			return;

		UnityEngine.Social.ReportProgress(strAchievementID, fRate, null);
	}
	
	public virtual void SendAchievementCount(string strAchievementID, int n)
	{
		if(IsSocialAuthenticated() == false)
			return;
		
		// The integer count is passed as the progress value, e.g. 5 becomes 5.0.
		UnityEngine.Social.ReportProgress(strAchievementID, n, null);
	}

	public virtual void GetAchievement(NonStopEventListenerstIAchievementParam callBack)
	{
		if(IsSocialAuthenticated() == false)
			return;

		// The callback runs when the load finishes, not before this method returns.
		UnityEngine.Social.LoadAchievements((achieve) =>
		{
			if(callBack != null)
				callBack(achieve);
		});
	}

	public void ShowAchievementUI()
	{
		UnityEngine.Social.ShowAchievementsUI();
	}

	//	Cloud Save/Load
	public virtual void SaveLoadCloudData(bool bRestore, SerializerJson gamedata, NonStopEventListenerstResultCloudDataParam resultCallBack)
	{
	}

	public virtual IUserProfile GetMyProfile()
	{
		return UnityEngine.Social.localUser;
	}

	public IScore GetMyScore()
	{
		return m_MyScore;
	}

	public bool IsSignInProcessDone()
	{
		return m_bSignInProcessDone;
	}

	public bool IsLeaderBoardProcessDone()
	{
		return m_bLeaderBoardProcessDone;
	}

	/// <summary>
	/// False in the base, so polling this without an override never finishes.
	/// </summary>
	public virtual bool IsGoogleLoadSaveProcessDone()
	{
		return false;
	}

	//	iOS Compile 시에는 잡히질 않아 구글버전에서만 쓰지 않을경우 true만 반환하도록 virtual
	public virtual bool IsCloudDataAuthenticated()
	{
		//		2015.03.08	Game Center는 항상 true로 변경
		return true;
	}

	public class SortLeaderBoard : IComparer <stLeaderBoardInfo>
	{
		public int Compare(stLeaderBoardInfo x, stLeaderBoardInfo y)
		{
			stLeaderBoardInfo tX = x;
			stLeaderBoardInfo tY = y;

			if(tX.score.rank < tY.score.rank)
				return -1;
			else if(tX.score.rank > tY.score.rank)
				return 1;
			else
				return 0;
		}
	}
}
