// Stand-in for Unity's UnityEngine.Application: level loading (from the engine's scene table, at the
// end of the frame), the data folder (Engine.DataPath), platform facts, Quit and OpenURL.
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string loadedLevelName
        {
            get { return Engine.loadedLevelName; }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void Quit()
        {
            Engine.ApplicationQuit();
        }

        public static void OpenURL(string url)
        {
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
