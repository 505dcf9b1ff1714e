/*
 * Record holding two week numbers, one hero and one legend.
 */
using UnityEngine;

namespace Model 
{
	public class bl_summongacha_normal 
	{
		public int current_hero_week;
		public int current_legend_week;
	}
}
