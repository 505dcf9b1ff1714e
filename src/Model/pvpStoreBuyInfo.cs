/*
 * How many times a player bought one store item.
 */
using UnityEngine;

namespace Model
{
	public class pvpStoreBuyInfo
	{
		public int player_uid;
		public int item_id;
		public int buy_count;
	}
}
