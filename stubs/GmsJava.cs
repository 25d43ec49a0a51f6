// Stand-in for the Java bindings of Google Play services (Com.Google.Android.Gms.*) that the game's
// five interface files name: the types only.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { public int StatusCode; }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}
namespace Com.Google.Android.Gms.Common.Api.Internal { public class BasePendingResult { } }
namespace Com.Google.Android.Gms.Common.Data { public class DataBuffer { } }
namespace Com.Google.Android.Gms.Games.Multiplayer { public class Participant { } }
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
