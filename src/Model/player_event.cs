/*
 * Player event-quest record: target count, completion state and time, and reward receipt.
 */
using UnityEngine;

namespace Model 
{
	public class player_event 
	{
		public int player_uid;
		public int event_quest_id;
		public int event_id;
		public int target_count;
		public int complete_event;
		public System.DateTime complete_time;
		public int receive_reward;
	}

}
