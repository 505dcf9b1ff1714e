/*
 * Holds one purchase id as a single-field record.
 */
namespace Model
{
    public class player_buy_first
    {
        public int buy_id;
    }
}
