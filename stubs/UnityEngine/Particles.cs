// Stand-in for Unity's particle components (ParticleSystem, ParticleEmitter): they keep their
// settings; nothing is simulated or drawn.
namespace UnityEngine
{
    /// <summary>
    /// Particle components that only store their settings; Play and Stop just flip the flag that
    /// isPlaying reports.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private bool mPlaying;
        private bool mEnableEmission = true;
        private float mStartRotation;
        private float mStartLifetime = 5f;

        public bool enableEmission
        {
            get { return mEnableEmission; }
            set { mEnableEmission = value; }
        }

        public float startLifetime
        {
            get { return mStartLifetime; }
            set { mStartLifetime = value; }
        }

        public float startRotation
        {
            get { return mStartRotation; }
            set { mStartRotation = value; }
        }

        public bool isPlaying
        {
            get { return mPlaying; }
        }

        public bool isStopped
        {
            get { return !mPlaying; }
        }

        public void Play()
        {
            mPlaying = true;
        }

        public void Stop()
        {
            mPlaying = false;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Empty, so no particles are made, unlike Unity, where Emit adds particles at once.
        /// </summary>
        public void Emit(int count)
        {
        }
    }

    public class ParticleEmitter : Component
    {
        private bool mEmit = true;
        private float mMaxEnergy = 1f;

        public bool emit
        {
            get { return mEmit; }
            set { mEmit = value; }
        }

        public float maxEnergy
        {
            get { return mMaxEnergy; }
            set { mMaxEnergy = value; }
        }

        public void Emit(int count)
        {
        }
    }
}
