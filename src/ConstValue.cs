/// <summary>
/// Named numbers of the fixed evolution screen's material counts.
/// </summary>
public static class ConstValue
{
    public const int NUMBER_TEN = 10;
    public const int NUMBER_ELEVEN = 11;
}
