/*
 * Set effect row: modifier and explanation text, percent and fixed bonuses for atk, def, hp and
 * speed, cri, immun percent and a require count.
 */
using UnityEngine;

namespace Model 
{
	public class ref_equipmentNeo_set_effect
	{
		public int				set_effect_id;
		public string 			modifier;
		public string			set_effect_explain;
		public int				atk_per;
		public int				atk_fix;
		public int				def_per;
		public int				def_fix;
		public int				hp_per;
		public int				hp_fix;
		public int				speed_per;
		public int				speed_fix;
		public int				cri;
		public int				immun_per;
		public int				require_count;
	}
}
