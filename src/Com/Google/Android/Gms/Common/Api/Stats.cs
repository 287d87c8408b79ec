/*
 * Declares C# forms of the Google Play Games stats interfaces. They are a Result with a status, a
 * callback typed to such results, a PlayerStats set of session, spend and churn figures, and a
 * Stats service whose loadPlayerStats returns a pending result carrying those stats. The alias is
 * needed because, inside that namespace, the name Stats means the interface rather than the
 * namespace.
 */
using Stats_LoadPlayerStatsResultObject = Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResult;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// R must be a Result, so a callback can always read getStatus.
    /// </summary>
    public interface ResultCallback<R>
        where R : Result
    {
        void onResult(R result);
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
        float getAverageSessionLength();

        float getChurnProbability();

        int getDaysSinceLastPlayed();

        int getNumberOfPurchases();

        int getNumberOfSessions();

        float getSessionPercentile();

        float getSpendPercentile();

        float getSpendProbability();

        float getHighSpenderProbability();

        float getTotalSpendNext28Days();
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }

    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    }
}
