/*
 * Per-player equipment instance: ids, type, attribute and rarity, a main effect with its value,
 * level and exp, five sub effect slots each with its own level, plus enhance level, set effect and
 * a reinforced value. The copy constructor duplicates every field one by one, and because all
 * fields are ints the result is a fully independent object that can be edited without touching the
 * source.
 */
using UnityEngine;

namespace Model 
{
	public class player_equipmentNeo
	{
		public int				equipment_uid;
		public int				player_uid;
		public int				equipment_id;
		public int				equipment_type;
		public int				attribute;
		public int				rare_type;
		public int				main_effect_value;
		public int				main_effect_type;
		public int				main_effect_level;
		public int				main_effect_exp;
		public int				sub_effect_grade;
		public int				sub_effect1;
		public int				sub_effect1_level;
		public int				sub_effect2;
		public int				sub_effect2_level;
		public int				sub_effect3;
		public int				sub_effect3_level;
		public int				sub_effect4;
		public int				sub_effect4_level;
		public int				sub_effect5;
		public int				sub_effect5_level;
		public int				enhance_level;
		public int				set_effect;
		public int				card_reinforced;

		/// <summary>
		/// Leaves every field at its default of zero, for the caller to fill in.
		/// </summary>
		public player_equipmentNeo()
		{
		}

		/// <summary>
		/// Copies all 24 fields one to one; a field added to the class must also be added here, or
		/// copies will read zero for it. Passing null throws before anything is copied.
		/// </summary>
		public player_equipmentNeo(player_equipmentNeo tmp_player_equipmentNeo)
		{
			equipment_uid = tmp_player_equipmentNeo.equipment_uid;
			player_uid = tmp_player_equipmentNeo.player_uid;
			equipment_id = tmp_player_equipmentNeo.equipment_id;
			equipment_type = tmp_player_equipmentNeo.equipment_type;
			attribute = tmp_player_equipmentNeo.attribute;
			rare_type =tmp_player_equipmentNeo. rare_type;
			main_effect_value = tmp_player_equipmentNeo.main_effect_value;
			main_effect_type = tmp_player_equipmentNeo.main_effect_type;
			main_effect_level = tmp_player_equipmentNeo.main_effect_level;
			main_effect_exp = tmp_player_equipmentNeo.main_effect_exp;
			sub_effect_grade = tmp_player_equipmentNeo.sub_effect_grade;
			sub_effect1 = tmp_player_equipmentNeo.sub_effect1;
			sub_effect1_level = tmp_player_equipmentNeo.sub_effect1_level;
			sub_effect2 = tmp_player_equipmentNeo.sub_effect2;
			sub_effect2_level = tmp_player_equipmentNeo.sub_effect2_level;
			sub_effect3 = tmp_player_equipmentNeo.sub_effect3;
			sub_effect3_level = tmp_player_equipmentNeo.sub_effect3_level;
			sub_effect4 = tmp_player_equipmentNeo.sub_effect4;
			sub_effect4_level = tmp_player_equipmentNeo.sub_effect4_level;
			sub_effect5 = tmp_player_equipmentNeo.sub_effect5;
			sub_effect5_level = tmp_player_equipmentNeo.sub_effect5_level;
			enhance_level = tmp_player_equipmentNeo.enhance_level;
			set_effect = tmp_player_equipmentNeo.set_effect;
			card_reinforced = tmp_player_equipmentNeo.card_reinforced;
		}
	}

}
