/// <summary>
/// Stat bonuses a card gets from its equipment: attack, defence, health, critical and speed, in
/// the units of the card's own stats.
/// </summary>
public class EquNeo_stat
{
	public float atk;
	public float def;
	public float hp;
	public float cri;
	public float speed;
}
