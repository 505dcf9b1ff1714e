/*
 * One battle against an enemy with result and revenge values, followed by that enemy's nickname,
 * level, score, card, win and lose counts and ranking.
 */
using UnityEngine;

namespace Model 
{
	public class pvpEnemyAttackInfo
	{
		public int battle_uid;
		public int enemy_uid;
		public int battle_result;
		public int revenge_success;
		public System.DateTime battle_time;

		public string enemy_nick;
		public int enemy_level;
		public int enemy_score;
		public int enemy_readerCard;
		public int enemy_winCount;
		public int enemy_loseCount;
		public int enemy_ranking;
	}
}
