/*
 * Area reward row: reward type, two reward id and amount pairs, and planet and stage.
 */
using UnityEngine;

namespace Model 
{
	public class ref_reward_add 
	{
		public int area_id;
		public int reward_type;
		public int reward1_id;
		public int reward1_amount;
		public int reward2_id;
		public int reward2_amount;
		public int planet_id;
		public int stage_id;
	}

}
