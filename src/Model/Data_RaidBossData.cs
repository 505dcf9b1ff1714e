/*
 * Holds one raid boss's state: identity, owner, current and maximum HP, level, main, discovered
 * and help flags, discovery time, and a separate card id and HP pair for its wake form.
 */
using System;

namespace Model
{
    public class Data_RaidBossData
    {
        public int raid_boss_uid;
        public int player_uid;
        public string player_name;
        public int card_id;
        public int bossRebirth;
        public int bossHp;
        public int bossMaxhp;
        public int bossLevel;
        public bool isMain;
        public bool isDiscovered;
        public DateTime discoveredTime;
        public bool isHelp;
        public int owner_player_uid;
        public bool is_wake;
        public int wake_card_id;
        public int wake_boss_hp;
        public int wake_boss_maxhp;
    }
}
