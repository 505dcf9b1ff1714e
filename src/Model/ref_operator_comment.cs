/*
 * Operator comment row: type, operator and origin, image, sound, likability gain, name and comment
 * text.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_comment
	{
		public int operator_comment_id;
		public int comment_type;
		public int operator_id;
		public int origin_id;
		public int image_id;
		public string operator_name;
		public int sound_id;
		public int likability_up;
		public string comment;
	}
}
