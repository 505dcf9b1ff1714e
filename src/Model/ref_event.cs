/*
 * Event quest row: name, event id, four reward id and count pairs, open and close times, and
 * ribbon and view rank values.
 */
using UnityEngine;

namespace Model 
{
	public class ref_event 
	{
		public int event_quest_id;
		public string event_name;
		public int event_id;
		public int reward1;
		public int reward1_count;
		public int reward2;
		public int reward2_count;
		public int reward3;
		public int reward3_count;
		public int reward4;
		public int reward4_count;
		public System.DateTime open_time;
		public System.DateTime close_time;
		public int ribbon;
		public int view_rank;
	}

}
