/*
 * Implements SocialSystem on Google Play Games for sign-in, leaderboards and cloud saves.
 * SocialInitialization configures and activates the platform, then tries a silent sign-in.
 * SocialLogin tries an interactive one. Both finish in SocialSignInCallback, which marks the user
 * authenticated and fires the login event. The Done flags (sign-in, leaderboard, load/save) let
 * callers poll for asynchronous work that has finished. SaveLoadCloudData opens one named snapshot
 * and either reads it into the given serializer or commits it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;


public class GoogleSocialSystem : SocialSystem {

	/// <summary>
	/// Collects scores across pages in GetNextBoardScore, and is cleared by GetLeaderBoardScore.
	/// </summary>
	List<IScore> m_listScore = new List<IScore>();

	/// <summary>
	/// Starts true and is false while a cloud open, read or commit is still pending.
	/// </summary>
	bool m_bGoogleLoadSaveProcessDone = true;


	#region google social

	public override void SocialInitialization(NonStopEventListener loginCompleteEvent)
	{
		// When already signed in, the platform is not configured or activated again.
		if(IsSocialAuthenticated())
        {
            return;
        }
		OnLoginCompleteEvent = loginCompleteEvent;

        PlayGamesClientConfiguration Gconfig = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
            
        PlayGamesPlatform.InitializeInstance(Gconfig);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        Social.Active = PlayGamesPlatform.Activate();

		// The second argument requests a silent sign-in with no UI.
		PlayGamesPlatform.Instance.Authenticate(SocialSignInCallback, true);
	}

	public override void SocialLogin(NonStopEventListener loginCompleteEvent)
	{
		OnLoginCompleteEvent = loginCompleteEvent;
		if(!PlayGamesPlatform.Instance.localUser.authenticated)
		{
			// Stays false until SocialSignInCallback sets it true on both success and failure.
			m_bSignInProcessDone = false;
			PlayGamesPlatform.Instance.Authenticate(SocialSignInCallback, false);
		}
		else
		{
		}
	}

	public override void SocialLogOut()
	{
		if(IsSocialAuthenticated())
		{
			PlayGamesPlatform.Instance.SignOut();
		}
	}

	protected override void SocialSignInCallback(bool success) {
		if (success) {
			Debug.Log ("Google Game Play Signed in!");

            Social.CreateAchievement();

			//// create leaderboards
			PlayGamesPlatform.Instance.CreateLeaderboard();

			GetMyLeaderBoardScore();
            m_bSocialAuthenticated = true;

			// A successful sign-in marks cloud load/save as not done, and the flag stays false
			// until a SaveLoadCloudData call completes.
			m_bGoogleLoadSaveProcessDone = false;
			if (OnLoginCompleteEvent != null)
			{
				OnLoginCompleteEvent();
			}
		} else {
			Debug.Log ("Google Game Play Sign-in failed...");
		}

		m_bSignInProcessDone = true;
	}

	public override void SendLeaderBoardScore(int nScore)
	{
		if(IsSocialAuthenticated() == false)
			return;

		// On a successful report this calls GetMyLeaderBoardScore, whose body is empty in this
		// class.
		PlayGamesPlatform.Instance.ReportScore(nScore, GetLeaderBoardID(), (bool success) =>
		{
			if(success) {
				GetMyLeaderBoardScore();
			}
		});
	}

	public override void GetMyLeaderBoardScore()
	{
	}

	public override bool GetLeaderBoardScore()
	{
		if(IsSocialAuthenticated() == false)
			return false;

		m_bLeaderBoardProcessDone = false;
		m_listScore.Clear();
		// Requests the top 100 public all-time scores in one call. The player's own score is kept
		// in m_MyScore when present, and only this page's Scores array is handed to
		// callbackLeaderBoardScore.
		PlayGamesPlatform.Instance.LoadScores(GetLeaderBoardID(), LeaderboardStart.TopScores,
		100, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData scoreData) => {
			if(scoreData.PlayerScore != null)
			{
				m_MyScore = scoreData.PlayerScore;
			}
			callbackLeaderBoardScore(scoreData.Scores);

		});

		return true;
	}

	/// <summary>
	/// Pages through scores recursively. It appends the current page, then loads 25 more with the
	/// page token, until the index reaches 4. An empty page forces the index to 4. Starting at
	/// index 0, up to five pages are gathered before the combined array is delivered.
	/// </summary>
	void GetNextBoardScore(LeaderboardScoreData scoreData, int nNextPageIndex)
	{
		for(int i = 0 ; i < scoreData.Scores.Length; i++)
		{
			m_listScore.Add(scoreData.Scores[i]);
		}

		if(nNextPageIndex >= 4)
		{
			callbackLeaderBoardScore(m_listScore.ToArray());
		}
		else
		{
			PlayGamesPlatform.Instance.LoadMoreScores(scoreData.NextPageToken, 25, (LeaderboardScoreData nextScoreData) => {
				if(nextScoreData != null && nextScoreData.Scores != null && nextScoreData.Scores.Length > 0)
					nNextPageIndex++;
				else
					nNextPageIndex = 4;

				GetNextBoardScore(nextScoreData, nNextPageIndex);
			} );
		}
	}

	protected override void GetUserProfile(string[] userID, NonStopEventListenerstIUserProfilesParam callback)
	{
		// When not authenticated it returns without invoking the callback.
		if(IsSocialAuthenticated() == false)
			return;

		PlayGamesPlatform.Instance.LoadUsers(userID, (IUserProfile[] profile)=>
		{
			if(callback != null)
			{
				callback(profile);
			}
		});
	}
	#endregion


	#region google play game service에서 제공하는 Save/Load

	// Save the cloud or local version of the game data
	public override void SaveLoadCloudData(bool bRestore, SerializerJson gamedata, NonStopEventListenerstResultCloudDataParam resultCallBack)
	{
		// Every field is set before any branch, so every callback path reports defined values:
		// failure, no data, and the current time.
		stResultCloudData resultCloudData;

		resultCloudData.m_bRestore = bRestore;
        resultCloudData.m_bSuccess = false;
		resultCloudData.m_bIsHaveData = false;
		resultCloudData.m_LastSaveDateTime = DateTime.Now;

        // When not authenticated, the callback fires at once with a failure and the load/save flag
        // is left unchanged.
        if ( !IsSocialAuthenticated() )
        {
			if(resultCallBack != null)
				resultCallBack(resultCloudData);

			return;
        }

		m_bGoogleLoadSaveProcessDone = false;

		ISavedGameClient savedGame = PlayGamesPlatform.Instance.SavedGame;

		// Reads the snapshot only from the network, and resolves conflicting copies by keeping the
		// one with the longest playtime.
		savedGame.OpenWithAutomaticConflictResolution(
			"LastGAngleData",
			DataSource.ReadNetworkOnly,
			ConflictResolutionStrategy.UseLongestPlaytime,
			(SavedGameRequestStatus status1, ISavedGameMetadata game1) => {
				if (status1 == SavedGameRequestStatus.Success){
					if(bRestore) {
						// handle reading or writing of saved game.
						savedGame.ReadBinaryData(game1, (SavedGameRequestStatus status2, byte[] data) => {
							// The snapshot's modification time replaces the placeholder current
							// time.
							resultCloudData.m_LastSaveDateTime = game1.LastModifiedTimestamp;
							if(status2 == SavedGameRequestStatus.Success){
								// An empty snapshot still counts as success, but m_bIsHaveData
								// stays false.
								if(data.Length > 0)
								{
									string str =  Encoding.UTF8.GetString(SerializerLib.DecryptByte(data));
									SerializerLib.LoadToBinaryJson(gamedata, data, true);
									resultCloudData.m_bIsHaveData = true;

								}

								resultCloudData.m_bSuccess = true;
							} else { //실패했다
							}

							// The flag is set before the callback, so the callback sees the
							// operation as finished.
							m_bGoogleLoadSaveProcessDone = true;
							if(resultCallBack != null)
								resultCallBack(resultCloudData);

						});
					}
					else { // write
						// update the game description
						SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
						builder = builder.WithUpdatedDescription("Saved Game at " + DateTime.Now);
						SavedGameMetadataUpdate updatedMetadata = builder.Build();
						savedGame.CommitUpdate(game1, updatedMetadata, SerializerLib.GetBinaryDataJson(gamedata, true), (SavedGameRequestStatus status2, ISavedGameMetadata game2) => {
							if(status2 == SavedGameRequestStatus.Success){
								// handle the saving
								resultCloudData.m_bSuccess = true;
							}
							m_bGoogleLoadSaveProcessDone = true;
							if(resultCallBack != null)
								resultCallBack(resultCloudData);
						});
					}
				} else { //실패했다. 없어서 실패했다면 가능성이 있지만 클라우드가 없다는 보장을 없닸다.
					// A failure to open reports both m_bSuccess and m_bIsHaveData as false.
					m_bGoogleLoadSaveProcessDone = true;
					if(resultCallBack != null)
						resultCallBack(resultCloudData);
				}
			});
	}

	public override bool IsSocialAuthenticated()
	{
		// Both this class's own flag and the platform's user state must be true, so a sign-out on
		// the platform side makes this false.
		return m_bSocialAuthenticated && PlayGamesPlatform.Instance.localUser.authenticated;
	}


	public override bool IsCloudDataAuthenticated()
	{
		return IsSocialAuthenticated();
	}


	public override bool IsGoogleLoadSaveProcessDone()	{ return m_bGoogleLoadSaveProcessDone; }

	#endregion not_implemented_google_social

	public override IUserProfile GetMyProfile()
	{
		return PlayGamesPlatform.Instance.localUser;
	}

	public override string GetLeaderBoardID()
	{
		// This fixed ID is used by both score reporting and score loading.
		return "LEADERBOARD_ID_PLACEHOLDER";
	}
}
