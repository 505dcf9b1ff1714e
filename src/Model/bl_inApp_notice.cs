/*
 * Data record for a numbered notice: text content with start and end dates.
 */
using UnityEngine;

namespace Model
{
	public class bl_inApp_notice
	{
		public int			notice_no;
		public string		content;
		public System.DateTime			startDate;
		public System.DateTime			endDate;
	}
}
