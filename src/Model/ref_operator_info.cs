/*
 * Operator definition row: name, image, price, start likability, active and passive skill ids, and
 * profile fields such as planet, age and history. A copy constructor duplicates it.
 */
using UnityEngine;

namespace Model 
{
	public class ref_operator_info  
	{

		public int 		operator_id;
		public int		origin_id;
		public string	operator_name;
		public int		image_id;
		public int		price;
		public int		start_likability;		
		public int		active_skill_id;
		public int		passive_skill_id;
		public string	planet;
		public int		age;
		public int		height;
		public string	history;

		public ref_operator_info()
		{
		}

		/// <summary>
		/// Copies all 12 fields; the strings are shared but immutable, so edits to one object still
		/// never reach the other.
		/// </summary>
		public ref_operator_info(ref_operator_info aToCopyInstance)
		{
			operator_id = aToCopyInstance.operator_id;
			origin_id = aToCopyInstance.origin_id;
			operator_name = aToCopyInstance.operator_name;
			image_id = aToCopyInstance.image_id;
			price = aToCopyInstance.price;
			start_likability = aToCopyInstance.start_likability;
			active_skill_id = aToCopyInstance.active_skill_id;
			passive_skill_id = aToCopyInstance.passive_skill_id;
			planet = aToCopyInstance.planet;
			age = aToCopyInstance.age;
			height = aToCopyInstance.height;
			history = aToCopyInstance.history;
		}

	

		
	}
}
