/*
 * Holds one player's record of a raid boss encounter: boss identity, rebirth and level, discovery
 * and finish times, win or loss outcome, area and boss owner name.
 */
using System;

namespace Model
{
    public class Data_PlayerRaidRecord
    {
        public int raidBossUid;
        public int raidBossRebirth;
        public string raidBossName;
        public int playerUid;
        public string player_name;
        public int bossCardId;
        public int bossLevel;
        public DateTime discoveredtime;
        public DateTime finishTime;
        public int winAndLoseFlag;      // 0패 1승
        public int areaId;
        public int is_wake;
        public string raid_boss_owner_name;
    }
}
