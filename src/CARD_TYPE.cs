/// <summary>
/// Four card kinds with values 0 to 3; NORMAL is the zero default.
/// </summary>
public enum CARD_TYPE
{
	NORMAL = 0,
	REINFORCE_CARD = 1,
	EVOLUTION_CARD = 2,
	SECRET_MEMORY = 3,
}
