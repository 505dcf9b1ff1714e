// Stand-in for Unity's UnityEngine.AssetBundle: there is no art here, so every asset in a bundle is a
// blank placeholder named after the asset (as Resources.Load gives).
using System;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public Object Load(string name, Type type)
        {
            return Resources.Load(name, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
