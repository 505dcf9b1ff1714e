/// <summary>
/// Five friend entry kinds with values 0 to 4; NONE is the zero default.
/// </summary>
public enum FRIEND_TYPE
{
	NONE = 0,
	RECOMMEND_FRIEND = 1,
	DUMMY_FRIEND = 2,
	CURRENT_FRIEND = 3,
	DEMO_CARD = 4,
}
