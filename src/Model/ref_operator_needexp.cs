/*
 * Row giving the exp needed for one operator level.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_needexp
	{
		public int 		operator_level;
		public int		need_exp;
	}
}
