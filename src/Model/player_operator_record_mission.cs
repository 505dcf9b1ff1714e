/*
 * Player mission record: id, name, type, completion time and a show value.
 */
using UnityEngine;

namespace Model 
{
	public class player_operator_record_mission
	{
		public int player_uid;
		public int mission_id;
		public string mission_name;
		public int mission_type;
		public System.DateTime complete_time;
		public int is_show;
	}
}
