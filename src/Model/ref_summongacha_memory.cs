/*
 * Piece row: card id and name, and the pieces and luna needed.
 */
using UnityEngine;

namespace Model 
{
	public class ref_summongacha_memory 
	{
		public int piece_id;
		public int card_id;
		public string card_name;
		public int need_piece;
		public int need_luna;

	}

}
