/*
 * Lab row: name, type, reward type and amount, and fortress, stage and planet ids.
 */
using UnityEngine;

namespace Model
{
	public class ref_lab
	{
		public int lab_id;
		public string lab_name;
		public int lab_type;
		public int reward_type;
		public int reward_amount;
		public int fortress_id;
		public int stage_id;
		public int planet_id;

	}
}
