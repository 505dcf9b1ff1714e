/*
 * Guild shop item row: name, number, amount, price, buy-enable count, open and close times, and
 * comment.
 */
using UnityEngine;

namespace Model
{
	public class ref_guild_item
	{
		public int 						guild_item_id;
		public string					guild_item_name;
		public int						guild_item_no;
		public int						guild_item_amount;
		public int						guild_item_price;
		public int						guild_item_buy_enable_count;
		public System.DateTime					guild_item_open_time;
		public System.DateTime					guild_item_close_time;
		public string					guild_item_comment;
	}
}
