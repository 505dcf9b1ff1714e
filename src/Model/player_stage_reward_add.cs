/*
 * Record identifying a stage by area, stage and planet id.
 */
using UnityEngine;

namespace Model 
{
	public class player_stage_reward_add 
	{
		public int area_id;
		public int stage_id;
		public int planet_id;
	}


}
