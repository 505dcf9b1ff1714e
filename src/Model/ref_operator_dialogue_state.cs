/*
 * Per-operator row with a name and fourteen int fields named for expressions, from normal through
 * seduction_2.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_dialogue_state
	{
	 	public int operator_id;
		public string name;
		public int normal;
		public int smile;
		public int serious;
		public int embarrassment;
		public int anger;
		public int sadness;
		public int contempt;
		public int shyness;
		public int scare;
		public int disappointment;
		public int weariness;
		public int annoyingness;
		public int seduction_1;
		public int seduction_2;
		
	}
}
