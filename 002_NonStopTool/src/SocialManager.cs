/*
 * Wraps a single SocialSystem held in m_SocialSystem. SocialInitialization creates it, and until
 * then nearly every call returns nothing, false or null. Leaderboard loading is asynchronous:
 * GetLeaderBoardScore asks the system to fetch, then a coroutine shows a screen-block popup and
 * polls IsLeaderBoardProcessDone each frame. When the fetch is done it closes the popup and
 * invokes the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class SocialManager : UnitySingleton<SocialManager>
{
	SocialSystem	m_SocialSystem;

	public void SocialInitialization(NonStopEventListener loginCompleteEvent)
	{
		// The system is created once; a later call reuses it but still passes the new listener to
		// its SocialInitialization.
		if(m_SocialSystem == null)
			m_SocialSystem = new GoogleSocialSystem();

		m_SocialSystem.SocialInitialization(loginCompleteEvent);
	}

	public void SocialLogin(NonStopEventListener loginCompleteEvent)
	{
		// Calls made before SocialInitialization are silently ignored.
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.SocialLogin(loginCompleteEvent);
	}

	public void SocialLogOut()
	{
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.SocialLogOut();
	}

	public void SendLeaderBoardScore(int nScore)
	{
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.SendLeaderBoardScore(nScore);
	}

	public void GetMyLeaderBoardScore()
	{
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.GetMyLeaderBoardScore();

		if(IsSocialAuthenticated() == false)
			return;

	}

	public bool GetLeaderBoardScore(NonStopEventListener callbackDone)
	{
		if(m_SocialSystem == null)
			return false;

		// False means the fetch was not started, so no coroutine runs and the caller gets false.
		if(m_SocialSystem.GetLeaderBoardScore() == false)
			return false;

		// The callback fires later from the coroutine, never before this method returns.
		StartCoroutine(StartLoadingRankingData(callbackDone));
		return true;
	}

	IEnumerator StartLoadingRankingData(NonStopEventListener callbackDone)
	{
		UIPopUp screenBlock = null;
		// With no popup manager, loading still runs, just without a screen block.
		if(PopUpManager.Instance != null)
		{
			screenBlock = PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK, false);
		}

		// Yields one frame per check; if the flag never becomes true, the block stays open and the
		// callback never fires.
		while(m_SocialSystem.IsLeaderBoardProcessDone() == false)
		{
			yield return null;
		}

		if(screenBlock != null)
		{
			screenBlock.Close();
		}

		if(callbackDone != null)
			callbackDone();
	}

	public void ShowLeaderBoardUI()
	{
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.ShowLeaderBoardUI();
	}

	/// <summary>
	/// Returns the system's own list, so changes to it alter the stored leaderboard data.
	/// </summary>
	public List<stLeaderBoardInfo> GetLeaderBoardInfo()
	{
		if(m_SocialSystem == null)
			return null;

		return m_SocialSystem.GetLeaderBoardInfo();
	}

	//	2015.08.21	Achievement
	public void SendAchievement(string strAchievementID, float fRate = 100.0f)
	{
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.SendAchievement(strAchievementID, fRate);
	}

	public void SendAchievementCount(string strAchievementID, int n)
	{
		if(m_SocialSystem == null)
			return;
		m_SocialSystem.SendAchievementCount(strAchievementID, n);
	}

	public void GetAchievement(NonStopEventListenerstIAchievementParam callBack)
	{
		if(m_SocialSystem == null)
			return;

		m_SocialSystem.GetAchievement(callBack);
	}

	public void ShowAchievementUI()
	{
		// No system check here, because it calls UnityEngine.Social directly and works even before
		// initialization.
		UnityEngine.Social.ShowAchievementsUI();
	}

	public void SaveLoadCloudData(bool bRestore, SerializerJson gamedata, NonStopEventListenerstResultCloudDataParam resultCallBack)
	{
		if(m_SocialSystem == null)
			return;

		m_SocialSystem.SaveLoadCloudData(bRestore, gamedata, resultCallBack);
	}

	public bool IsSocialAuthenticated()
	{
		// Reports false until SocialInitialization has created the system.
		if(m_SocialSystem == null)
			return false;

		return m_SocialSystem.IsSocialAuthenticated();
	}

	public bool IsCloudDataAuthenticated()
	{
		if(m_SocialSystem == null)
			return false;

		return m_SocialSystem.IsCloudDataAuthenticated();
	}

	public IUserProfile GetMyProfile()
	{
		if(m_SocialSystem == null)
			return null;

		return m_SocialSystem.GetMyProfile();
	}

	public IScore GetMyScore()
	{
		if(m_SocialSystem == null)
			return null;

		return m_SocialSystem.GetMyScore();
	}

	public bool IsSignInProcessDone()
	{
		if(m_SocialSystem == null)
			return false;

		return m_SocialSystem.IsSignInProcessDone();
	}

	public bool IsGoogleLoadSaveProcessDone()
	{
		if(m_SocialSystem == null)
			return false;

		return m_SocialSystem.IsGoogleLoadSaveProcessDone();
	}
}
