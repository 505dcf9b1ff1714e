namespace Model
{
    /// <summary>
    /// Links a card id owned by a player to the origin card it came from.
    /// </summary>
    public class Data_player_card_history
    {
        // 플레이어 uid
        public int player_uid;
        
        // ms_card의 card_id
        public int card_id;

        // 원본 카드 id
        public int origin_id;
    }
}
