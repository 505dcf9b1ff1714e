// Stand-in for HOTween's Holoville.HOTween.EaseType: the ease curves the game names, each a real
// curve from 0 to 1 (Back and Elastic overshoot as usual).
using System;

namespace Holoville.HOTween
{
    /// <summary>
    /// Only some of HOTween's ease types are declared here, and their numeric values differ from
    /// the library's, where the Sine eases come before EaseInQuad. A number cast to or saved as an
    /// EaseType therefore names a different curve than it would in HOTween.
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInQuart,
        EaseOutQuart,
        EaseInQuint,
        EaseOutQuint,
        EaseInStrong,
        EaseInExpo,
        EaseOutExpo,
        EaseOutCirc,
        EaseInBack,
        EaseOutBack,
        EaseOutElastic,
        EaseOutBounce
    }

    internal static class EaseCurves
    {
        private const float BackOvershoot = 1.70158f;

        // The eased share (0 at the start, 1 at the end) for the elapsed share t of one loop.
        public static float Evaluate(EaseType ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            float u = 1f - t;
            switch (ease)
            {
                case EaseType.EaseInQuad:
                    return t * t;
                case EaseType.EaseOutQuad:
                    return 1f - u * u;
                case EaseType.EaseInCubic:
                    return t * t * t;
                case EaseType.EaseOutCubic:
                    return 1f - u * u * u;
                case EaseType.EaseInQuart:
                    return t * t * t * t;
                case EaseType.EaseOutQuart:
                    return 1f - u * u * u * u;
                case EaseType.EaseInQuint:
                case EaseType.EaseInStrong:
                    return t * t * t * t * t;
                case EaseType.EaseOutQuint:
                    return 1f - u * u * u * u * u;
                case EaseType.EaseInExpo:
                    return (float)Math.Pow(2.0, 10.0 * (t - 1.0));
                case EaseType.EaseOutExpo:
                    return 1f - (float)Math.Pow(2.0, -10.0 * t);
                case EaseType.EaseOutCirc:
                    return (float)Math.Sqrt(1.0 - u * u);
                case EaseType.EaseInBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case EaseType.EaseOutBack:
                    return 1f - u * u * ((BackOvershoot + 1f) * u - BackOvershoot);
                case EaseType.EaseOutElastic:
                    {
                        const double period = 0.3;
                        return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t - period / 4.0) * (2.0 * Math.PI) / period) + 1.0);
                    }
                case EaseType.EaseOutBounce:
                    return Bounce(t);
                default:
                    return t;
            }
        }

        private static float Bounce(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return k * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }
    }
}
