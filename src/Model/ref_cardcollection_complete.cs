/*
 * Row giving the reward for a collect count on a planet quest.
 */
using UnityEngine;

namespace Model 
{
	public class ref_cardcollection_complete 
	{
		public int planet;
		public int quest_id;
		public int collect_count;
		public int reward;
		public int reward_count;
	}

}
