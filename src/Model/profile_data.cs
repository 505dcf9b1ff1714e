/*
 * Profile snapshot for one player: card, rank, nickname, VIP level, message, guild uid, name and
 * emblem, PvP rank, score and record, and two deck ranks.
 */
using UnityEngine;
namespace Model
{
	public class profile_data
	{
		public	int	player_uid;
		public	int	card_id;
		public	int	user_rank;
		public	string	user_nick;
		public	int	vip_level;
		public	string ment;
		public	int user_guild_uid;
		public	string	user_guild_name;
		public	int	user_guild_emblem_id;
		public	int	user_pvprank;
		public	int	total_pvpuser;
		public	int	user_pvpscore;
		public	int	user_wincount;
		public	int	user_losecount;
		public	int	pvp_deck_rank;
		public	int	deck_rank;

	}
}
