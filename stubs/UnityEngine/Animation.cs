// Stand-in for Unity's animation components (Animation, Animator): markers and settings only; no
// clip plays.
namespace UnityEngine
{
    public sealed class Animation : Behaviour
    {
    }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }
}
