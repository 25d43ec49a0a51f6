/*
 * Generic callback whose onResult receives a value of type R, where R must implement Result.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Common.Api.Internal;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R>
        where R : Result
    {
        void onResult(R result);
    }
}
