/*
 * Pair of a result equipment uid and an equipment id.
 */
using UnityEngine;
namespace Model
{
	public class result_equipment_table
	{
		public int result_equipment_uid;

		public int result_equipment_id;
	}
}
