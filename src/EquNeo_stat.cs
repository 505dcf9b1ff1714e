/// <summary>
/// The five stats of a card that equipment changes (or a card's totals, in the equipment
/// screens): what CardDataManager.CalCulateEquNeoStat gives for the equipment a card wears.
/// </summary>
public class EquNeo_stat
{
	public float atk;
	public float def;
	public float hp;
	public float speed;
	public float cri;
}
