// Stand-in for Unity's UnityEngine.Rigidbody: a plain component (no physics runs here).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }
}
