/// <summary>
/// Three guild ranks with values 0 to 2: MASTER at zero, MEMBER last.
/// </summary>
public enum GUILD_RANK
{
	MASTER = 0,
	VICE_MASTER = 1,
	MEMBER = 2,
}
