namespace Model
{
    public class ref_evolutionprice
    {
        /// <summary>
        /// Evolution cost per rarity.
        /// </summary>
        public int rare_type;  // 실행 레어 타입 
        public int price;      // 실행 비용 
    }
}
