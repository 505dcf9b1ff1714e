namespace Model
{
    /// <summary>
    /// Card profile text, joined to cards through origin_id.
    /// </summary>
    public class ref_card_profile
    {
        public int origin_id;           // PK, MS_CARD 과 조인하기 위한 키
        public string name;             // 이름
        public int age;                 // 나이
        public int height;              // 키
        public string balloon_comment;  // 말풍선에 나오는 한줄 멘트
        public string card_profile;     // 카드 프로필 
    }
}
