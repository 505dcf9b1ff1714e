// Stand-in for Unity's UnityEngine.Collider and BoxCollider: shapes that can be switched on and off
// (NGUI uses them to receive touches); no physics runs here.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        private Vector3 mCenter = Vector3.zero;
        private Vector3 mSize = Vector3.one;

        public Vector3 center
        {
            get { return mCenter; }
            set { mCenter = value; }
        }

        public Vector3 size
        {
            get { return mSize; }
            set { mSize = value; }
        }
    }
}
