using UnityEngine;

namespace Model 
{
	/// <summary>
	/// Equipment reference row; the player_equipmentNeo rows are instances of it.
	/// </summary>
	public class ref_equipmentNeo
	{
		/*
		 * 장비 고유 번호
		 */
		public int equipment_id;

		public int equipment_icon_id;

		/* refrence
		 * 1 weapon
		 * 2 armour
		 * 3 accessory
		 */
		/* 타입 1-무기 2-갑옷 3-악세사리 */
		public int equipment_type;

		/* refrence
		 * 0 normal
		 * 1 fire
		 * 2 water
		 * 3 wind
		 * 4 thunder
		 * 5 earth
		 * 6 ice
		 * 7 light
		 * 8 darkness
		 */
		/* 속성 0-일반 1-불 2-물 3-바람 4-천둥 5-땅 6-얼음 7-빛 8-암흑 */
		public int attribute;

		/* refrence
		 * 0 common
		 * 1 rare
		 * 2 hero
		 * 3 legend
		 */
		/* 00:일반 1:레어 2:히어로 3:레전드 */
		public string name;
		public int rare_type;

		/* refrence 
		 * the atk number is main power number
		 */
		/* 공격력 상승[멜망] */
		public int mainEffect_min;
		/// <summary>
		/// mainEffect_min and mainEffect_max bound the main effect value rolled for an instance.
		/// </summary>
		public int mainEffect_max;
		public int mainEffect_type;
		public int enh_addvalue;
		public int set_effect_id;
	}
}
