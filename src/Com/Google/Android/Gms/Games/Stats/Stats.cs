/*
 * loadPlayerStats takes a GoogleApiClient and a bool and returns a PendingResult of
 * Stats_LoadPlayerStatsResultObject.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common.Data;
using Com.Google.Android.Gms.Games;
using Com.Google.Android.Gms.Games.Multiplayer;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
    }
}
