/*
 * PvP store item row: name, number, amount, price, buy limit and explanation.
 */
using UnityEngine;

namespace Model
{
	public class ref_pvpStoreItem
	{
		public int item_id;
		public string item_name;
		public int item_no;
		public int item_amount;
		public int price;
		public int limit_buy;
		public string item_explain;
	}

}
