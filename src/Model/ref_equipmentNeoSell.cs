/*
 * Sell row: luna and a float ratio for a rarity and grade type.
 */
using UnityEngine;

namespace Model 
{
	public class ref_equipmentNeoSell
	{
		public int 				rare_type;
		public int 				luna;
		public int				grade_type;
		public float				ratio;
	}
}
