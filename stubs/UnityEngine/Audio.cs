// Stand-in for Unity's audio: AudioClip (a blank asset), AudioSource (keeps its settings; playing is
// silent and ends at once) and AudioListener.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip mClip;
        private float mVolume = 1f;
        private bool mLoop;
        private bool mPlayOnAwake = true;

        public AudioClip clip
        {
            get { return mClip; }
            set { mClip = value; }
        }

        public float volume
        {
            get { return mVolume; }
            set { mVolume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return mLoop; }
            set { mLoop = value; }
        }

        public bool playOnAwake
        {
            get { return mPlayOnAwake; }
            set { mPlayOnAwake = value; }
        }

        /// <summary>
        /// Always false in this stub, since Play and PlayOneShot make no sound; in Unity it is true
        /// while the source is playing.
        /// </summary>
        public bool isPlaying
        {
            get { return false; }
        }

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
