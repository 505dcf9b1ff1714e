/*
 * Gacha row: type, week tag, card id, name and rarity.
 */
using UnityEngine;

namespace Model 
{
	public class ref_summongacha_normal
	{
		public int gacha_type;
		public int week_tag;
		public int card_id;
		public string card_name;
		public int rare_type;
	}
}
