/*
 * Player's amount of one gift id, keyed by a gift uid.
 */
using UnityEngine;

namespace Model 
{
	public class player_operator_gift
	{
		public int gift_uid;
		public int gift_id;
		public int player_uid;
		public int amount;

	}
}
