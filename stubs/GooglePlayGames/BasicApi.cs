// Stands in for the Play Games plugin's API types that the plugin part in 002 and its callers name
// (configuration, leaderboard pages, saved-game update, and types only the plugin's interfaces name).
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public interface TokenClient
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	class PlatformConfiguration
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public class ScorePageToken
	{
	}

	// With no one signed in a page is empty: no player score, no next page.
	public class LeaderboardScoreData
	{
		public IScore PlayerScore { get { return null; } }
		public IScore[] Scores { get; } = new IScore[0];
		public ScorePageToken NextPageToken { get { return null; } }
	}

	public enum CommonStatusCodes
	{
	}

	public enum ResponseStatus
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate
	{
		public struct Builder
		{
			public Builder WithUpdatedDescription(string description) { return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}

namespace GooglePlayGames.BasicApi.Video
{
	public class VideoCapabilities
	{
	}

	public class VideoCaptureState
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class GoogleApiClient
	{
	}

	public interface PendingResult<R>
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
