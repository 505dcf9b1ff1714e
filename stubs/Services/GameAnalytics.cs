// Stand-in for the Toast Analytics SDK's Toast.Analytics.GameAnalytics: analytics calls that go
// nowhere here (no user is tracked and the device has no push token).
namespace Toast.Analytics
{
    public static class GameAnalytics
    {
        public static void setUserId(string userId, bool useCampaignOrPromotion)
        {
        }

        // The push token; empty, as no push service is reachable.
        public static string getDeviceInfo(string key)
        {
            return string.Empty;
        }

        public static void traceMoneyConsumption(string usageCode, string type, double amount, int level)
        {
        }

        public static void traceMoneyAcquisition(string usageCode, string type, double amount, int level)
        {
        }
    }
}
