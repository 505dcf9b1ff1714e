/*
 * One messenger dialogue line: content and dialogue ids, background, bgm, effect and sfx ids,
 * teller, operator, three character id and state pairs, and text.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_messenger_dialogue
	{
		public int 	 dialogueContent_id;
		public int   dialogue_id;
		public int   background_id;
		public int   bgm_id;
		public int	 effect_id;
		public int	 sfx_id;
		public string dialogue_teller;
		public int	 operator_id;
		public int   character1_id;
		public int   character1_state;
		public int   character2_id;
		public int	 character2_state;
		public int	 character3_id;
		public int	 character3_state;
		public string dialogue_content;
	}
}
