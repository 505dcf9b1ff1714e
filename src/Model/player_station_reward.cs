/*
 * Two station reward records sharing reward id, amount, time, completion and expiration fields.
 */
using UnityEngine;

namespace Model 
{
	public class player_station_reward 
	{
		public int station_uid;
		public string station_type;
		public int reward_id;
		public int reward_amount;
		public System.DateTime get_time;
		public int reward_complete;
		public int expiration_day;
	}

	/// <summary>
	/// Repeats player_station_reward's fields and adds whoIs; the two types aren't related, so
	/// neither converts to the other.
	/// </summary>
	public class player_station_point
	{
		public int station_uid;
		public string station_type;
		public int reward_id;
		public int reward_amount;
		public System.DateTime get_time;
		public string whoIs;
		public int reward_complete;
		public int expiration_day;
	}


}
