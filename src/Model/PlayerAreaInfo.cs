namespace Model
{
    // session에 넘겨주는 플레이어의 행성 요새 정보
    public class PlayerAreaInfo
    {
        /// <summary>
        /// Player the area state belongs to. The star fields below count stars for the victory,
        /// friend-support and all-alive conditions separately.
        /// </summary>
        public int player_uid;

        // 행성번호
        public int planet_id;

        // 국가(스테이지) 번호
        public int stage_id;
        
        // 요새(지역) 번호
        public int area_id;

        // 요새(지역) type
        public int area_type;

        // 보상 타입 1
        public int reward1_type;

        // 보상 타입 2
        public int reward2_type;

        // 보상 타입 3
        public int reward3_type;

        // 보상 타입 4
        public int reward4_type;

        // 다 깼을 때 보상
        public int final_reward_type;

        // 승리시 획득한 별
        public int star_victory;

        // 지원시 획득한 별
        public int star_my_friend;

        // 올라이브시 획득한 별
        public int star_all_live;

    }
}
