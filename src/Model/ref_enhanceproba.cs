/*
 * Pairs base and sub rarity types with a probability and bonus.
 */
namespace Model
{
    public class ref_enhanceproba
    {
        public int base_rare_type;
        public int sub_rare_type;
        public float probability;
        public float bonus;
    }
}
