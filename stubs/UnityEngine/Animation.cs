// Stand-in for Unity's animation components (Animation, AnimationClip, Animator): they keep their
// settings; no clip plays (Play ends at once).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
    }

    public sealed class Animation : Behaviour
    {
    }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }
}
