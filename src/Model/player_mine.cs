using UnityEngine;

namespace Model 
{
	/// <summary>
	/// This is the table has the play count of the player in mine
	/// since the playcount is not standarded by the time we need this
	/// table to record the state player in the playinig mine if the client is 
	/// closed by the some reason.
	/// </summary>
	public class player_mine
	{
		/// <summary>
		/// Mine progress keyed by quest, so play_count survives a client restart.
		/// </summary>
		public int quest_id;
		public int play_count;
	}
}
