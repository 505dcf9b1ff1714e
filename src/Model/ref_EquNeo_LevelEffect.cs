/*
 * Per-rarity effect values: float atk, def and hp, int speed and cri.
 */
using UnityEngine;

namespace Model 
{
	public class ref_EquNeo_LevelEffect
	{
		public int rare_type;
		public float type1_atk;
		public float type2_def;
		public float type3_hp;
		public int type4_speed;
		public int type5_cri;
	}
}
