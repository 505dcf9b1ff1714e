namespace Model
{
    // 대화 잠금 정보 class
    public class pl_dialogue
    {
        // 플레이어 uid
        public int player_uid;

        // 대화 id
        public int dialogue_id;

        // 읽은 횟수
        public int read_count;
    }
}
