/*
 * Table row giving the exp granted for a rarity type.
 */
using UnityEngine;

namespace Model 
{
	public class ref_EquNeo_GetExp
	{
		public int	rare_type;
		public int	get_exp;
	}
}
