// Stand-in for HOTween's path component Holoville.HOTween.Path.HOPath: a list of path points on a
// GameObject (two, both zero, until the game sets them) that makes a PlugVector3Path.
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween.Path
{
    public class HOPath : MonoBehaviour
    {
        public Vector3[] Points = new Vector3[2];

        public PlugVector3Path MakePlugVector3Path()
        {
            return new PlugVector3Path(Points);
        }
    }
}
