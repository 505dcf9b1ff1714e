namespace Model
{
    /// <summary>
    /// Reward unlocked once rewardRaidPoint is reached.
    /// </summary>
    public class Data_RaidRewardPersonal
    {
        public int rewardRaidPoint;     // 보상을 받기 위해 필요한 레이드 포인트
        public State.ITEM_CODE rewardId;  // 보상 ID
        public int rewardCount;         // 보상 숫자

    }
}
