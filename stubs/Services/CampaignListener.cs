// Stand-in for the Toast Analytics SDK's Toast.Analytics.CampaignListener: the listener type the
// game implements for campaign events; no campaign ever arrives here, so it needs no members.
namespace Toast.Analytics
{
    public interface CampaignListener
    {
    }
}
