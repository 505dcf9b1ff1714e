// Stand-in for NGUI's RealTime: time that ignores the time scale, taken from the engine's frame
// loop (which advances without sleeping).
using UnityEngine;

public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
