/*
 * Luna cost, with one row per rare_type value.
 */
using UnityEngine;

namespace Model 
{
	public class ref_equipmentNeoDisarmingCost
	{
		public int rare_type;
		public int luna;
	}
}
