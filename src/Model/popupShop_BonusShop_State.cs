/*
 * State value of one package for one player.
 */
using UnityEngine;

namespace Model 
{
	public class popupShop_BonusShop_State 
	{
		public int player_uid;
		public int package_id;
		public int package_state;
	}
}
