/*
 * Gift row: name, comment, operator exp, and three operator id and likability pairs.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_gift 
	{
		public int gift_id;
		public string gift_name;
		public string gift_comment;
		public int operator_exp;
		public int operator1_id;
		public int operator1_likability;
		public int operator2_id;
		public int operator2_likability;
		public int operator3_id;
		public int operator3_likability;
	}

}
