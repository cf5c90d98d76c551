// Stands in for the Play services Java bindings (Com.Google.Android.Gms.*) that the vendored
// src/Com/Google/Android/Gms file names: no Java side here, only the types it names.
namespace Com.Google.Android.Gms.Common.Api
{
    public interface PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
