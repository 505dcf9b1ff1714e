/*
 * Player's hero and legend piece counts, keyed by player uid.
 */
using UnityEngine;

namespace Model 
{
	public class player_summongachar_normal
	{
		public int player_uid;
		public int hero_piece_count;
		public int legend_piece_count;
	}
}
