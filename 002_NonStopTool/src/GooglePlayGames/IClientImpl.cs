/*
 * Internal platform hooks for creating a token client, building configuration from client settings
 * and fetching player stats through a native pointer.
 */
using GooglePlayGames.BasicApi;
using System;


namespace GooglePlayGames {
    internal interface IClientImpl {
        TokenClient CreateTokenClient(bool reset);
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }
}
