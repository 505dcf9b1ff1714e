/*
 * One guild member's row: rank in the guild and player rank, delegate card, luna given, connection
 * and bonus capsule times, and deck rank.
 */
using UnityEngine;

namespace Model
{
	public class player_guild_member
	{
		public int guild_uid;
		public int player_uid;
		public string player_name;
		public int member_rank;
		public int delegatecard;
		public int player_rank;
		public int luna_give;
		public System.DateTime connet_time;
		public System.DateTime bonus_power_capsul_time;
		public int deck_rank;

	}
}
