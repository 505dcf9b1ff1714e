/*
 * Holds a player's raid level and cleared area, keyed by player uid.
 */
namespace Model
{
    public class Data_RaidAreaInfo
    {
        public int playerUid;
        public int raidLevel;
        public int clearArea;
    }
}
