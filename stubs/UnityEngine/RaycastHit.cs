// Stand-in for Unity's UnityEngine.RaycastHit: what a ray hit; no ray is cast here, so it stays empty unless a
// stand-in helper (NGUI's UICamera.Drag) says what is under the pointer.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }
}
