/*
 * Per-player lab area record with four reward type slots.
 */
using UnityEngine;

namespace Model
{
	public class player_lab_area
	{
		public int player_uid;
		public int lab_id;
		public int area_id;
		public int reward1_type;
		public int reward2_type;
		public int reward3_type;
		public int reward4_type;
	}
}
