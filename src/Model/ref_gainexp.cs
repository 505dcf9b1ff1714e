/*
 * Per card level, lists experience values in a seven-slot rarity array.
 */
namespace Model
{
    public class ref_gainexp
    {
        public int card_level;

        public int[] rare = new int[7];

    }
}
