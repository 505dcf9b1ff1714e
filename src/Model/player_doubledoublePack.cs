/*
 * Record of one bought item id and its buy time.
 */
using UnityEngine;

namespace Model
{
	public class player_doubledoublePack
	{
		public int item_id;
		public System.DateTime buy_time;
	}
}
