/*
 * Carries most of Data_RaidBossData's fields, but with snake_case names and int-typed flags such
 * as is_main and is_wake, and adds a try_counter.
 */
using System;

namespace Model
{
    public class Data_active_raidboss_list
    {
        public int raid_boss_uid;
        public int player_uid;
        public string player_name;
        public int card_id;
        public int boss_rebirth;
        public int boss_hp;
        public int boss_maxhp;
        public int boss_level;
        public int is_main;
        public int is_discovered;
        public DateTime discovered_time;
        public int is_wake;
        public int wake_card_id;
        public int wake_boss_hp;
        public int wake_boss_maxhp;
        public int try_counter;
    }
}
