namespace Model

{
    // 미션을 위해서 저장하는 데이터
    public class SelectMissionInfo
    {
        // 미션이 있는 행성 id
        public int planet_id;

        // 미션이 있는 국가(스테이지) id
        public int stage_id;

        // 미션이 있는 지역 id
        public int area_id;

        // 미션의 타입
        public int area_type;

        // 미션 이름
        public string area_name;
    }
}
