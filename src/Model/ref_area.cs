namespace Model
{
    // 지역정보 refrence class
    public class ref_area
    {
        // 지역 id
        public int area_id;

        // 지역 이름
        public string area_name;

        // 이미지 id
        public int image_id;

        // 사운드 id
        public int sound_id;

        // 지역 타입
        public int area_type;

        // 지역 레벨
        public int area_level;

        // 캡슐수
        public int area_capsule;

        // 보상타입 1
        public int reward1_type;

        // 보상수량 1
        public int reward1_count;

        // 보상타입 확률1
        public int reward1_probability;

        // 보상타입 2
        public int reward2_type;

        // 보상수량 2
        public int reward2_count;
        // 보상타입 확률2
        public int reward2_probability;

        // 보상타입 3
        public int reward3_type;

        // 보상수량 3
        public int reward3_count;

        // 보상타입 확률3
        public int reward3_probability;

        // 보상타입 4
        public int reward4_type;

        // 보상수량 4
        public int reward4_count;
        // 보상타입 확률4
        public int reward4_probability;
        // 지역 끝에서 주는 보상 타입 
        public int final_reward_type;

        // 지역 끝에서 주는 보상 갯수
        public int final_reward_count;

        // 획득 카드 id
        public int area_card_id;

        // 행성 id
        public int planet_id;

        // 스테이지(국가) id
        public int stage_id;

        // 요새(보스) id
        public int fortress_id;

        // 퀘스트 id
        public int quest_id;
    }
}
