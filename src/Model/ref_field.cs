namespace Model
{
    // 필드정보 refrence class
    public class ref_field
    {
        // 필드 id
        public int field_id;
        // 필드 적 리스트
        public int[] field_npc = new int[6];
        // 필드 적 레벨 리스트
        public int[] field_npc_level = new int[6];
        // 보상상자 id
        public int reward_box_id;
        // 보상상자 획득확률
        public int reward_box_probability;
        // 지역 id
        public int area_id;
        // 행성 id
        public int planet_id;
        // 스테이지(국가) id
        public int stage_id;
    }
}
