/*
 * Summary row for one guild: name, emblem, level, luna, master uid and name, member count, join
 * setting, and comment and notice text.
 */
using UnityEngine;

namespace Model
{
	public class player_guild_list
	{
		public int 			guild_uid;
		public string 		guild_name;
		public int			guild_emblem;
		public int			guild_level;
		public int			guild_luna;
		public int			guild_master_uid;
		public string		guild_master_name;
		public int			guild_member_count;
		public int			guild_join_open;
		public string		guild_comment;
		public string		guild_notice;
	}
}
