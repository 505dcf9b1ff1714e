// Stand-in for Unity's device facts and services: Input, Screen (1280x720), SystemInfo, Handheld,
// Caching. Plain values; nothing is touched, vibrated or played.
namespace UnityEngine
{
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Screen
    {
        public static int width
        {
            // This is a fixed size, unlike Unity, which reports the real screen or window.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // This gives the same fixed value on every run, unlike Unity's per-device identifier.
            get { return "5f3c9a0e1b7d4c2a8e6f0b1d3c5a7e9f"; }
        }
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            // No movie plays; the call just returns true at once.
            return true;
        }

        public static void Vibrate()
        {
        }
    }

    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }
    }

    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        private int mMask;

        public int value
        {
            get { return mMask; }
            set { mMask = value; }
        }

        // Built-in layers keep Unity's numbers; any other name gets the next free user layer (8..31)
        // the first time it is asked for.
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (names[i] == layerName)
                {
                    return i;
                }
            }
            // Unity gives -1 for a layer name not defined in the project, but this stub assigns
            // the next free user layer, and the name keeps that number from then on.
            for (int i = 8; i < 32; i++)
            {
                if (names[i] == null)
                {
                    names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }
    }

    public struct Ray
    {
    }
}
