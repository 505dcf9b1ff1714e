/// <summary>
/// Float math constants.
/// </summary>
public static class _MathF
{
    /// <summary>
    /// Degrees to radians: pi / 180.
    /// </summary>
    public const float d2rad = 0.017453292f;
}
