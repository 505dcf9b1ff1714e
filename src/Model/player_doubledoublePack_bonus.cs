/*
 * Record of one bonus id and the time it was received.
 */
using UnityEngine;

namespace Model
{
	public class player_doubledoublePack_bonus
	{
		public int bonus_id;
		public System.DateTime receive_time;
	}
}
