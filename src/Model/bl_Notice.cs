/*
 * Carries one notice's number, title and message text.
 */
namespace Model

{
    // 공지 정보
    public class bl_Notice
    {
        public int notice_no;
        public string notice_title;
        public string notice_message;
    }
}
