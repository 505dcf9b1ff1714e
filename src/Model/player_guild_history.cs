/*
 * Guild history entry: event id and count, target player uid and name, and the event time.
 */
using UnityEngine;

namespace Model 
{
	public class player_guild_history
	{
		public int guild_id;
		public int event_id;
		public int target_player_uid;
		public string target_player_name;
		public int event_count;
		public System.DateTime event_time;

	}

}
