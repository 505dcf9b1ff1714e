namespace Model
{
    /// <summary>
    /// Messenger with five first-half rewards and one final reward.
    /// </summary>
    public class ref_messenger
    {
        public int messenger_id;        // 메신저 ID (PK)
        public string name;             // 이름
        public int dialogue_id;         // 대화 ID
        public string comment;          // 쪽지 내용

        public int before_reward1;       // 전반 미션 보상 타입 1
        public int before_reward1_cnt;   // 전반 미션 보상 수량 1
        public int before_reward2;       // 전반 미션 보상 타입 2
        public int before_reward2_cnt;   // 전반 미션 보상 수량 2
        public int before_reward3;       // 전반 미션 보상 타입 3
        public int before_reward3_cnt;   // 전반 미션 보상 수량 3
        public int before_reward4;       // 전반 미션 보상 타입 4
        public int before_reward4_cnt;   // 전반 미션 보상 수량 4
        public int before_reward5;       // 전반 미션 보상 타입 5
        public int before_reward5_cnt;   // 전반 미션 보상 수량 5

        public int final_reward_id;      // 최종 보상 id
        public int final_reward_cnt;     // 최종 보상 수량

    }
}
