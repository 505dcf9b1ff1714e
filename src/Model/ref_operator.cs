/*
 * Holds one operator dialogue line: dialogue type, operator and image ids, a string sound id and
 * comment text.
 */
namespace Model
{
	public class ref_operator
	{
        public int operator_dialogue_id;
        public int dialogue_type;
        public int operator_id;
        public string sound_id;
        public int operator_image_id;
        public string comment;
	}
}
