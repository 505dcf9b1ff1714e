/*
 * Guild settings row: creation rank and luna, daily capsule bonus, rejoin time, and give limit
 * luna.
 */
using UnityEngine;

namespace Model 
{
	public class ref_guild
	{
		public int				guild_create_need_player_rank;
		public int		 		guild_create_need_luna;
		public int				guild_day_bonus_power_capsul;
		public int				guild_rejoin_condition_time;
		public int 				guild_give_limit_luna;
		
	}

}
