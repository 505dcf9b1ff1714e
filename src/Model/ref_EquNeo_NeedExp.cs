/*
 * Table row giving the exp needed for an equipment level.
 */
using UnityEngine;

namespace Model 
{
	public class ref_EquNeo_NeedExp
	{
		public int	equNeo_Level;
		public int	need_exp;
	}
}
