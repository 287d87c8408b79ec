// Stand-in for the play services client types the stats interfaces name (src/Com/Google/Android/Gms); nothing
// here calls them.
namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	public abstract class PendingResult<R> where R : Result
	{
	}

	public class Status
	{
	}
}
