/// <summary>
/// Which gun fired a round. Sub gun rounds carry their turret index 0 to 2 cast to this type, so
/// MAINGUN stands after them; only main gun hits shake the camera.
/// </summary>
public enum TURRET_NUMBER
{
	MAINGUN = 3,
}
