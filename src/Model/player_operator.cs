/*
 * Player-owned operator instance: ids, likability, level and exp, skill use time with remaining
 * cool time, and several int state values. A copy constructor duplicates it.
 */
using UnityEngine;

namespace Model 
{
	public class player_operator 
	{
		public int					operator_uid;
		public int					player_uid;
		public int					operator_id;
		public int					origin_id;
		public int					operator_likability;
		public int					operator_level;
		public int					operator_exp;
		public System.DateTime		skill_use_time;
		public int					cool_time_remain;
		public int					is_lock;
		public int					unlock_level;
		public int					is_select;
		public int					is_main_slot_in;

		
		public player_operator()
		{
		}

		/// <summary>
		/// Copies all 13 fields; every one is a value type, the DateTime included, so later edits
		/// to either object never reach the other. New fields must be added here too.
		/// </summary>
		public player_operator(player_operator aToCopyInstance)
		{
			operator_uid = aToCopyInstance.operator_uid;
			player_uid = aToCopyInstance.player_uid;
			operator_id = aToCopyInstance.operator_id;
			origin_id = aToCopyInstance.origin_id;
			operator_likability = aToCopyInstance.operator_likability;
			operator_level = aToCopyInstance.operator_level;
			operator_exp = aToCopyInstance.operator_exp;
			skill_use_time = aToCopyInstance.skill_use_time;
			cool_time_remain = aToCopyInstance.cool_time_remain;
			is_lock = aToCopyInstance.is_lock;
			unlock_level = aToCopyInstance.unlock_level;
			is_select = aToCopyInstance.is_select;
			is_main_slot_in = aToCopyInstance.is_main_slot_in;
		}

	}
}
