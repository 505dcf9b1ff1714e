/*
 * Tutorial dialogue line: background, bgm, effect and sfx ids, teller, three character id and
 * state pairs, and content text.
 */
using UnityEngine;

namespace Model 
{
	public class ref_tutorial_dialogue
	{
		public int 		dialogue_id;
		public int 		tutorial_id;
		public int		background_id;
		public int		bgm_id;
		public int		effect_id;
		public int		sfx_id;
		public string	teller;
		public int		character1_id;
		public int		character1_state;
		public int		character2_id;
		public int		character2_state;
		public int		character3_id;
		public int		character3_state;
		public string	content;

	}
}
