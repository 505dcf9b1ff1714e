namespace Model
{
    /// <summary>
    /// Ranking reward. The sub reward is the alternative to the main reward.
    /// </summary>
    public class Data_RaidRewardRanking
    {
        public int rewardRank;              // 보상 대상 랭킹
        public State.ITEM_CODE mainRewardId;  // 보상 ID 
        public int mainRewardCount;         // 보상 숫자
        public State.ITEM_CODE subRewardId;  // 대체 보상 ID
        public int subRewardCount;          // 대체 보상 숫자
    }
}
