/*
 * Seven int fields named for purchasable items, from premium ticket to luna sell.
 */
using UnityEngine;

namespace Model 
{
	public class player_vip_buy
	{
		public int premium_ticket;
		public int two_enhance_set;
		public int three_enhance_set;
		public int four_enhance_set;
		public int exp_booster;
		public int secret_memory;
		public int luna_sell;
	}
}
