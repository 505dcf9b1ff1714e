/*
 * Holds a single integer battle attribute ratio setting.
 */
namespace Model
{
	public class ref_battle_balance
	{
        public int battle_attribute_ratio;
	}
}
