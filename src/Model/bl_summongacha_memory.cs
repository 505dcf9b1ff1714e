/*
 * Record pairing a piece id and card with needed piece and luna counts.
 */
using UnityEngine;

namespace Model 
{
	public class bl_summongacha_memory 
	{
		public int piece_id;
		public int card_id;
		public string card_name;
		public int need_piece;
		public int need_luna;

	}
}
