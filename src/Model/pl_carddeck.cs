/*
 * Describes one player's card deck: deck number, rank, active marker and seven card uid slots,
 * with a copy constructor that duplicates the slot array.
 */
namespace Model
{
	public class pl_carddeck
	{
		public pl_carddeck()
		{
            player_uid = 0;
            deck_no = 0;
            // A new deck starts with seven zeroed slots instead of a null array.
            ps_cardUid =new int[7];
            deck_rank =0;
            active_deck =0;
		}
        public pl_carddeck(pl_carddeck a)
        {
            player_uid = a.player_uid;
            deck_no = a.deck_no;
            deck_rank = a.deck_rank;
            active_deck = a.active_deck;
            // A fresh array means edits to the copy's slots don't reach the source; a source with
            // fewer than seven slots makes the loop throw.
            ps_cardUid = new int[7];
            for (int i = 0; i < 7; i++)
            {
                ps_cardUid[i] = a.ps_cardUid[i];
            }
        }
		public int player_uid { get; set; }
		public int deck_no { get; set; }
        public int deck_rank { get; set; }
        public int active_deck { get; set; }

        public int[] ps_cardUid { get; set; }
   }
}
