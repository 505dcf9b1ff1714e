/// <summary>
/// Two kinds of editable guild text: COMMENT is 0 and NOTICE is 1.
/// </summary>
public enum GUILD_TEXT_CHANGE_TYPE
{
	COMMENT = 0,
	NOTICE = 1,
}
