/*
 * Records how often one joining player, with a given card, has tried a raid boss, and their total
 * damage.
 */
namespace Model
{
    public class Data_RaidBossTryCounter
    {
        public int raidBossuid;
        public int raidBossRebirth;
        public int joinPlayerUid;
        public string joinPlayerNmae;
        public int joinPlayerCardUid;
        public int joinPlayerCardId;
        public int joinPlayerCardLevel;
        public int tryCounter;
        public int totalDamage;
        public int is_wake;
    }
}
