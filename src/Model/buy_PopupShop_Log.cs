/*
 * Record of one purchase: player, package, item and the buy time.
 */
using UnityEngine;

namespace Model 
{
	public class buy_PopupShop_Log 
	{
		public int player_uid;
		public int package_id;
		public int item_id;
		public System.DateTime buy_time;
	}

}
