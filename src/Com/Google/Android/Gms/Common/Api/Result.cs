/*
 * Interfaces for Play Games service calls. A Result exposes a Status, and a ResultCallback
 * receives a typed Result. Stats.loadPlayerStats returns a pending result whose type extends
 * Result with getPlayerStats.
 */
using GooglePlayGames.Native.PInvoke;


namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        GooglePlayGames.Native.PInvoke.Status getStatus();
    }


    /// <summary>
    /// R must implement Result, so every callback can read the status.
    /// </summary>
    public interface ResultCallback<R>
    where R : global::Com.Google.Android.Gms.Common.Api.Result
    {
        void onResult(R arg_Result_1);
    }
}  // Com.Google.Android.Gms.Common.Api

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }


    public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
    {
        GooglePlayGames.BasicApi.PlayerStats getPlayerStats();
    }
}  // Com.Google.Android.Gms.Games.Stats
