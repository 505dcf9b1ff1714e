/*
 * Row linking a secret box id to one equipment id.
 */
using UnityEngine;
namespace Model
{
	public class ref_secretBox
	{
		public int			secretBox_id;
		public int			equipment_id;
	}
}
