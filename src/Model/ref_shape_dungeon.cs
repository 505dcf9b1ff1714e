/*
 * Reward row with price, daily buy limit and a start and end date.
 */
using UnityEngine;

namespace Model 
{
	public class ref_shape_dungeon
	{
		public int reward_type;
		public string reward_name;
		public int reward_id;
		public int reward_amount;
		public int price;
		public int day_buy_limit;
		public System.DateTime startDate;
		public System.DateTime endDate;
		
	}
}
