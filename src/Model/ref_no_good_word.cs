/*
 * One row holding a single ng word string.
 */
using UnityEngine;

namespace Model 
{
	public class ref_no_good_word 
	{
		public string 			ng_word;
	}
}
