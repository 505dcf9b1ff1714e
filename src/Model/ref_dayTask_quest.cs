/*
 * Describes a daily task: name, target count, icon, reward type and count, one int per weekday
 * from mon to sun, and a comment.
 */
namespace Model
{
    public class ref_dayTask_quest
    {
        public int task_id;
        public string task_name;
        public int target_count;
        public int image_id;
        public int reward_type;
        public int reward_count;
       
        public int mon;
        public int tue;
        public int wed;
        public int thu;
        public int fri;
        public int sat;
        public int sun;
        
        public string comment;
    }
}
