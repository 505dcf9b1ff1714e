namespace Model
{
    // 대화 refrence class
    public class ref_dialogue
    {
        // 대화 id
        public int dialogue_id;

        // 대화 챕터
        public string dialogue_chapter;
        
        // 대화 타이틀
        public string dialogue_title;
        
        // 배경이미지 id
        public int dialogue_background;

        // 보상지역 id
        public int area_id;

        // 성계 id
        public int planet_id;

        // 국가 id
        public int stage_id;
    }
}
