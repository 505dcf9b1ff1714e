/*
 * Player purchase record: reward type, count and buy date.
 */
using UnityEngine;

namespace Model 
{
	public class player_shape_dungeon 
	{
		public int player_uid;
		public int reward_type;
		public int reward_count;
		public System.DateTime buy_date;
	}
}
