/*
 * Count of one item held by a player for a guild.
 */
using UnityEngine;

namespace Model
{
	public class player_guild_item
	{
		public int player_uid;
		public int guild_uid;
		public int item_id;
		public int item_count;
	}
}
