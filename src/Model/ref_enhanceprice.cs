/*
 * Gives the enhancement price for a rarity type at an enhance count.
 */
namespace Model
{
    public class ref_enhanceprice
    {
        public int rare_type;
        public int enhance_count;
        public int price;

    }
}
