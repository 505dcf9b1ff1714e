/*
 * Describes a leader skill: id, type, icon, name, explanation text and three integer parameters
 * value1 to value3.
 */
namespace Model
{
	public class ref_leaderskill
	{
		public int skill_id;         // 스킬 id
		public int skill_type;
        public int icon_id;
        public string skill_name;
        public string explanation;
        public int value1;
        public int value2;
        public int value3;

    }
}
