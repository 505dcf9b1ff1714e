namespace Model
{
    /// <summary>
    /// Raid ranking row, showing each player's representative card.
    /// </summary>
    public class DataRaidRanking
    {
        public int rank;         // 랭킹
        public int playerUid;    // 플레이어 uid
        public string nickname;  // 플레이어 닉
        public int playerLevel;  // 플레이어 레벨
        public int delegatecard; // 대표카드
        public int cardLevel;    // 대표카드 레벨
        public int totalDamage;  // 전체 데미지
        public int raidPoint;    // 레이드 포인트
    }
}
