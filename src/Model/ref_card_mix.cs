/*
 * Mix row: type, acquire rarity, a card id and five material card ids.
 */
using UnityEngine;

namespace Model 
{
	public class ref_card_mix 
	{
		public int mix_type;
		public int acquire_rare;
		public int card_id;
		public int material1_card_id;
		public int material2_card_id;
		public int material3_card_id;
		public int material4_card_id;
		public int material5_card_id;
	}

}
