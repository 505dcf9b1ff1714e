/*
 * Skill row per level: max level, name, explanation, two values, cool time and target item.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_skill
	{
		public int		skill_id;
		public int 		skill_level;
		public int		skill_max_level;
		public string 	skill_name;
		public string	explanation;
		public int		value1;
		public int		value2;
		public int		cool_time;
		public int		target_item;
	}

}
