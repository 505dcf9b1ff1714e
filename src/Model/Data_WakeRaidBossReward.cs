namespace Model
{
    /// <summary>
    /// Reward for defeating a boss at a given wake level.
    /// </summary>
    public class Data_WakeRaidBossReward
    {
        public int wakeLevel;       // 각성 레벨
        public int rewardId;        // 보상 템ID
        public int rewardCount;     // 숫자   
    }
}
