/*
 * Two reward ids with counts for one tier string.
 */
using UnityEngine;

namespace Model
{
	public class pvpRewardInfo
	{
		public string tier;
		public int reward1;
		public int reward1_count;
		public int reward2;
		public int reward2_count;
	}
}
