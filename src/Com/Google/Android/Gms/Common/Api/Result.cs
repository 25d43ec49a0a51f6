/*
 * Interface for a result value that reports its outcome through getStatus.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common.Api.Internal;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}
