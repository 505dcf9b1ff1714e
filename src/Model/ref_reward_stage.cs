/*
 * Stage reward row with three condition, reward id and amount triples, plus area type and planet.
 */
using UnityEngine;

namespace Model 
{
	public class ref_reward_stage 
	{
		public int stage_id;
		public int area_type;
		public int reward1_condition;
		public int reward1_id;
		public int reward1_amount;
		public int reward2_condition;
		public int reward2_id;
		public int reward2_amount;
		public int reward3_condition;
		public int reward3_id;
		public int reward3_amount;
		public int planet_id;
	}

}
