/*
 * Pairs a card level with its need_exp value.
 */
namespace Model
{
    public class ref_needexp
    {
        public int card_level;
        public int need_exp;

    }
}
