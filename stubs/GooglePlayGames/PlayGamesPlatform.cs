// Stands in for the Play Games plugin's platform: sign-in is a service that isn't rebuilt, so it
// never signs in; leaderboard, user and saved-game calls answer as for a player not signed in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
		}

		/// <summary>
		/// The configuration is ignored in this stub, unlike the plugin, which builds the
		/// platform's client from it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_instance = new PlayGamesPlatform();
		}

		/// <summary>
		/// This stub only returns the instance, unlike the plugin, which also makes it
		/// Social.Active, so Social calls here don't reach this platform.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public ILocalUser localUser { get; } = new LocalUser();

		public ISavedGameClient SavedGame { get; } = new NotSignedInSavedGameClient();

		public void Authenticate(Action<bool> callback, bool silent)
		{
			callback?.Invoke(false);
		}

		public void SignOut()
		{
		}

		public ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback?.Invoke(new IAchievement[0]);
		}

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			callback?.Invoke(new LeaderboardScoreData());
		}

		public void LoadMoreScores(ScorePageToken token, int rowCount, Action<LeaderboardScoreData> callback)
		{
			callback?.Invoke(new LeaderboardScoreData());
		}

		public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
		{
			callback?.Invoke(new IUserProfile[0]);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}

	class NotSignedInSavedGameClient : ISavedGameClient
	{
		const SavedGameRequestStatus NotSignedIn = SavedGameRequestStatus.AuthenticationError;

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback) { callback(NotSignedIn, null); }

		public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
			ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback) { completedCallback(NotSignedIn, null); }

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback) { completedCallback(NotSignedIn, null); }

		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback) { callback(SelectUIStatus.AuthenticationError, null); }

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback) { callback(NotSignedIn, null); }

		public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback) { callback(NotSignedIn, new List<ISavedGameMetadata>()); }

		public void Delete(ISavedGameMetadata metadata) { }
	}
}
