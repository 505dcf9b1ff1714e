namespace Model
{
    /// <summary>
    /// VIP bonus box. It can be claimed again only after gap_second seconds.
    /// </summary>
    public class ref_vip_bonusbox
    {
        public int box_id;
        public int reward_id;
        public int reward_amount;
        public int gap_second;      // 받을 수 있는 간격
    }
}
