/*
 * Player's piece amount for one piece id tied to a card.
 */
using UnityEngine;

namespace Model 
{
	public class player_summongachar_memory 
	{
		public int player_uid;
		public int piece_id;
		public int card_id;
		public string card_name;
		public int piece_amount;
	}


}
