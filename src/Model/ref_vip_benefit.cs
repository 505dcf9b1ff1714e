namespace Model
{
    /// <summary>
    /// Benefits for one VIP level. need_lon is the lon needed to reach this level.
    /// </summary>
    public class ref_vip_benefit
    {
        public int vip_level;           // vip level
        public int powcap_add;          // 파워캡슐 추가량
        public int need_lon;            // vip level을 올리기 위해 필요한 lon
        public int masterkey_max;       // 최대치 마스터키수
        public int fp_max;              // 최대치 우정포인트
        public int friend_call_reduce;  // 친구호출 비용 절감
        public int luna_mine;           // 루나획득량 증가
        public int mc_mine;             // MC획득량 증가
        public int piece_mine;          // 연구소 부품 획득량 증가
        public int enhcard_mine;        // 연구소 강화카드 획득량 증가
        public int premium_ticket;      // 프리미엄 티켓 획득량 증가
        /// <summary>
        /// enhcard2 to enhcard4, luna and secret_memory are per-level amounts with no unit given
        /// here.
        /// </summary>
        public int enhcard2;
        public int enhcard3;
        public int enhcard4;
        public int luna;
        public int secret_memory;
    }

}
