/*
 * For one rarity type, holds float values for rarities 2 through 6.
 */
namespace Model
{
    public class ref_evolutionproba
    {
        public int rare_type;
        public float rare_2;
        public float rare_3;
        public float rare_4;
        public float rare_5;
        public float rare_6;
    }
}
