/// <summary>
/// The two station lists: the supply rewards and the point (thermometer) rewards. SetAllStation
/// sends the value to the server as an integer.
/// </summary>
public enum STATION_TYPE
{
	REWARD = 0,
	POINT = 1,
}
