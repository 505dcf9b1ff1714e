namespace Model
{
    /// <summary>
    /// Daily mission progress, with the same rule as the task row.
    /// </summary>
    public class player_dayTask_mission
    {
        public int mission_type;        // mission type
        public int mission_id;          // task id
        public int target_count;        // 완료 해야하는 count
        public int current_count;       // 현재 완료한 count   
        public int mission_complete;    // 보상을 먹었는지
    }
}
