using UnityEngine;

namespace Model 
{
	/// <summary>
	/// This class is the main table that we need to consider.
	/// Basically player_uid is the essential information
	/// and we can get the lab information by this key
	/// </summary>
	public class player_lab
	{
		/// <summary>
		/// player_uid is the key used to look up a player's lab rows.
		/// </summary>
		public int player_uid;
		public int lab_id;
		public int lab_type;
		public int final_reward_type;
		public System.DateTime get_date;

	}

}
