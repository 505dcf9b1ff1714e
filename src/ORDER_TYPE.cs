/// <summary>
/// Three list orderings with values 0 to 2; CONNECT_TIME is the zero default.
/// </summary>
public enum ORDER_TYPE
{
	CONNECT_TIME = 0,
	CLOSENESS = 1,
	PLAYER_LEVEL = 2,
}
