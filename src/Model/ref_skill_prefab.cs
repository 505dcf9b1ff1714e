/*
 * Row mapping a skill id to a prefab name string.
 */
using UnityEngine;

namespace Model 
{
	public class ref_skill_prefab 
	{
		public int skill_id;
		public string prefab_name;
	}
}
