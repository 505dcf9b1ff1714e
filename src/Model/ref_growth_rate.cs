namespace Model
{
    //use base.hp, atk, def, cri, speed
    public class ref_growth_rate:object
    {
        /// <summary>
        /// Per-level growth of the five base stats, keyed by growth_id.
        /// </summary>
        public  int   growth_id;

        public  float atk;
        public  float def;
        public  float hp;
        public  float speed;
        public  float cri;

    }
}
