namespace Model
{
    // 국가(스테이지) 정보 refrence class
    public class ref_fortress
    {
        // 국가(스테이지) id
        public int fortress_id;
        // 국가(스테이지) 이름
        public string fortress_name;
        // 국가(스테이지) 설명
        public string fortress_wordBallon;
        // 행성 id
        public int planet_id;
    }
}
