namespace Model
{
    /// <summary>
    /// Daily mission. It is done when the player's count reaches target_count.
    /// </summary>
    public class ref_dayTask_mission
    {
        public int mission_id;
        public string mission_name;         // 미션 이름
        public int mission_type;            // 미션 타입
        public int target_count;            // 달성에 필요한 Tartget Count
        public int image_id;                // 이미지 ID
        public int reward_type;             // 리워드 타입 (or 아이템 ID)
        public int reward_count;            // 리워드 갯수
        public string comment;              // 설명
    }
}
