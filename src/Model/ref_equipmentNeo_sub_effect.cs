/*
 * Sub effect row per rarity: type, explanation, float basic value and enhance add value.
 */
using UnityEngine;

namespace Model 
{
	public class ref_equipmentNeo_sub_effect
	{
		public int				sub_effect_id;
		public int				rare_type;
		public int				sub_effect_type;
		public string			sub_effect_explain;
		public float				basic_value;
		public float 				enh_addvalue;
	}
}
