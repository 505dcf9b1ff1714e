/// <summary>
/// Three guild member actions with values 0 to 2, GUILD_MASTER_MANDATE being zero.
/// </summary>
public enum GUILD_MEMBER_MANAGEMENT_TYPE
{
	GUILD_MASTER_MANDATE = 0,
	SET_VICE_GUILD_MASTER = 1,
	MEMBER_BANISH = 2,
}
