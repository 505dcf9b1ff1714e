/*
 * Attendance reward table row, plus a player attendance record.
 */
using UnityEngine;

namespace Model 
{
	public class ref_event_attendance
	{
		public int 			attendance_count;
		public int 			reward_id;
		public int 			reward_amount;
		public int			reward_best;
		public System.DateTime 			start_date;
		public System.DateTime 			end_date;

		
	}

	/// <summary>
	/// Player side: an attendance count and a due date.
	/// </summary>
	public class player_event_attendance
	{
		public System.DateTime due_date;
		public int attendance_count;
	}
}
