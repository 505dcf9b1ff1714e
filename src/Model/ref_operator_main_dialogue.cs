/*
 * Main dialogue line row: type, operator and origin, likability type, sound, image and comment.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_main_dialogue 
	{
		public int 	operator_dialogue_id;
		public int	dialogue_type;
		public int	operator_id;
		public int	origin_id;
		public int	likability_type;
		public int 	sound_id;
		public int	operator_image_id;
		public string comment;
	}
}
