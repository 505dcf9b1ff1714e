/*
 * Stage record with area type, planet and three reward id slots.
 */
using UnityEngine;

namespace Model 
{
	public class player_star_reward 
	{
		public int stage_id;
		public int area_type;
		public int planet_id;
		public int reward1_id;
		public int reward2_id;
		public int reward3_id;

	}

}
