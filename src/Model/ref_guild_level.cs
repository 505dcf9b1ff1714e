/*
 * Per-level guild row: luna needed, member cap and power capsules given.
 */
using UnityEngine;

namespace Model
{
	public class ref_guild_level
	{
		public int guild_level;
		public int guild_level_need_luna;
		public int guild_max_member_count;
		public int guild_give_power_capsule;
	}
}
