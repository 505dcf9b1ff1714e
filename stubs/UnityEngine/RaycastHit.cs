// Stand-in for Unity's UnityEngine.RaycastHit: what a ray hit; no ray is cast here, so it stays empty.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider
        {
            get { return null; }
        }
    }
}
