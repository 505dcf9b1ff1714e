/*
 * Names a stage and links it to its planet id.
 */
namespace Model
{
    public class ref_stage
    {
        public int stage_id;
        public string stage_name;
        public int planet_id;
    }
}
