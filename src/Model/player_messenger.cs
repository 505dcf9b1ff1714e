namespace Model
{
    /// <summary>
    /// Reward state of one messenger for a player. The two get_ flags mark whether the first-half
    /// and second-half rewards have been taken.
    /// </summary>
    public class player_messenger
    {
        public int player_uid;
        public int messenger_id;       // messenger_id (메신저가 보낸 쪽지)
        public int get_before_reward;  // 전반 미션 보상 완료 처리
        public int get_after_reward;  // 후반 미션 보상 완료 처리
    }
}
