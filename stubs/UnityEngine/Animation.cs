// Stand-in for Unity's animation components (Animation, AnimationClip, Animator): they keep their
// settings; no clip plays (Play ends at once).
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public sealed class Animation : Behaviour
    {
        private AnimationClip mClip;

        public AnimationClip clip
        {
            get { return mClip; }
            set { mClip = value; }
        }

        public bool isPlaying
        {
            get { return false; }
        }

        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }
    }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void Play(string stateName)
        {
        }
    }
}
