/// <summary>
/// The three summon gachas of the side menu. GachaSceneManager casts the menu index 0 to 2 to this
/// type, so the values follow the menu order; LEGEND comes first and starts selected.
/// </summary>
public enum SUMMONGACHA_TYPE
{
	LEGEND = 0,
	HERO = 1,
	MEMORY = 2,
}
