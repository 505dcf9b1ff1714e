/*
 * Event dungeon row with three final reward id and target count pairs and a start and end date.
 */
using UnityEngine;

namespace Model 
{
	public class ref_event_dungeon
	{
		public	int				dungeon_type;
		public	int				final_reward1_id;
		public	int				target1_count;
		public	int				final_reward2_id;
		public	int				target2_count;
		public	int				final_reward3_id;
		public	int				target3_count;
		public	System.DateTime				startDate;
		public	System.DateTime				endDate;
	}
}
