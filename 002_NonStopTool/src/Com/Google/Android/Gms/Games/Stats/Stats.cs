/*
 * Declares a player-stats loader that takes an API client and a bool and returns a pending result.
 */
namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats {
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient paramGoogleApiClient, bool paramBoolean);
	}
}
