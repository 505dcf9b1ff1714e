/*
 * Tutorial row: an id with chapter and title strings.
 */
using UnityEngine;

namespace Model 
{
	public class ref_tutorial
	{
		public int				tutorial_id;
		public string			tutorial_chapter;
		public string			tutorial_title;

	}
}
