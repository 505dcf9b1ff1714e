/*
 * Tier row: score and ranking needed, and P points given.
 */
using UnityEngine;

namespace Model
{
	public class ref_pvptier 
	{
		public string tier;
		public int need_score;
		public int need_ranking;
		public int get_P_point;

	}
}
