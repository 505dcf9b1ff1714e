// Stand-in for Unity's UnityEngine.Resources: there is no art here, so Load gives a blank placeholder
// named after the last segment of the path (a placeholder prefab for GameObject, the component on
// one for a component type, a blank instance for other asset types). Load without a type gives a
// placeholder prefab, or an AudioClip when a folder of the path names audio or sound. The same path
// and type give the same asset each time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            int slash = path.LastIndexOf('/');
            string folders = slash >= 0 ? path.Substring(0, slash).ToLowerInvariant() : "";
            bool audio = folders.Contains("audio") || folders.Contains("sound");
            return Load(path, audio ? typeof(AudioClip) : typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(GameObject);
            if (type == typeof(Object))
            {
                type = typeof(GameObject);
            }
            if (cache.TryGetValue((path, type), out Object found) && found)
            {
                return found;
            }
            int slash = path.LastIndexOf('/');
            string name = slash >= 0 ? path.Substring(slash + 1) : path;
            Object asset = Engine.PlaceholderAsset(name, type);
            cache[(path, type)] = asset;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }
    }
}
