/*
 * PvP user summary: score, win and lose counts, ranking among total users, tier, revenge battle
 * uid, leader card stats and deck rank.
 */
using UnityEngine;

namespace Model 
{
	public class pvpUserInfo
	{
		public int player_uid;
		public string nickname;
		public int player_level;
		public int pvp_score;
		public int winCount;
		public int loseCount;
		public int ranking;
		public int rankTotalUser;
		public int victory;
		public string tier;
		public int revengeBattleUid;
		public int leader_Card_Id;
		public int leader_Card_Level;
		public int leader_Card_EnhanceCnt;
		public int deck_rank;
	}
}
