/*
 * Player event-dungeon state: dungeon type, final reward id, target and current counts, and a
 * start date.
 */
using UnityEngine;

namespace Model 
{
	public class player_event_dungeon
	{
		public	int				player_uid;
		public	int				dungeon_type;
		public	int				final_reward_id;
		public	int				target_count;
		public	int				current_count;
		public	System.DateTime				startDate;

	}
}
