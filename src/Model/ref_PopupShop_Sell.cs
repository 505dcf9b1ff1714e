/*
 * Shop package row: name, cash and lon prices, then five item id and count pairs.
 */
using UnityEngine;

namespace Model
{
	public class ref_PopupShop_Sell
	{
		public int package_id;
		public int item_id;
		public string shop_name;
		public int cash_price;
		public int lon_price;
		public int item1;
		public int item1_num;
		public int item2;
		public int item2_num;
		public int item3;
		public int item3_num;
		public int item4;
		public int item4_num;
		public int item5;
		public int item5_num;
	}
}
