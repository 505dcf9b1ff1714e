/// <summary>
/// Five movement states with consecutive values 0 to 4, from Idle up to Jumping.
/// </summary>
public enum CharacterState
{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}
