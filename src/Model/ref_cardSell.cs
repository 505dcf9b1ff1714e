/*
 * Maps a card rarity type to its luna and mc sale amounts.
 */
namespace Model
{
    public class ref_cardSell
    {
        public  int rare_type;
        public  int luna;
        public  int mc;
    }
}
