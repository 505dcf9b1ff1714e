/*
 * Reward id and count tied to a needed level.
 */
using UnityEngine;


namespace Model
{
	public class ref_growup_pack_reward
	{
		public int need_level;
		public int reward_id;
		public int reward_count;
	}
}
