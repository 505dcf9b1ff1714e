/*
 * Player deck record whose card uid slots are a fixed seven-element array.
 */
using UnityEngine;

namespace Model 
{
	public class pl_pvpcarddeck 
	{
		public		int	player_uid{get;set;}
		public	 	int deck_no{get;set;}
		public		int[] ps_cardUid{get;set;}
		public		int active_deck{get;set;}
			
		public pl_pvpcarddeck()
		{
			player_uid = 0;
			deck_no = 0;
			ps_cardUid = new int[7];		
			active_deck = 0;

		}
		public pl_pvpcarddeck(pl_pvpcarddeck a)
		{
			player_uid = a.player_uid;
			deck_no = a.deck_no;
			active_deck = a.active_deck;
			ps_cardUid = new int[7];
			// Copies into a fresh array so the two decks never share slots; the source array needs
			// seven or more entries, and any extras are dropped.
			for(int i = 0; i < 7; i++)
				ps_cardUid[i] = a.ps_cardUid[i];
		}
	}
}
