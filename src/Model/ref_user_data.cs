/*
 * Per user level, holds the experience value and caps for power capsules, battery, friends and
 * friend points.
 */
namespace Model
{
    public class ref_user_data
    {
        public int user_level;
        public int user_experience;
        public int max_powerCapsule;
        public int max_battery;
        public int max_friend;
        public int max_fp;
    }
}
