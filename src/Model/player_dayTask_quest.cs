namespace Model
{
    /// <summary>
    /// Daily task progress. task_complete marks whether the reward has been taken.
    /// </summary>
    public class player_dayTask_quest
    {
        public int task_id;             // task id
        public int target_count;        // 완료 해야하는 count
        public int current_count;       // 현재 완료한 count   
        public int task_complete;       // 보상을 먹었는지
    }
}
