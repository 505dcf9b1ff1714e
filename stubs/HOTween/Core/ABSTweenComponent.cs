// Stand-in for HOTween's Holoville.HOTween.Core.ABSTweenComponent: what tweens and sequences
// share. Time runs from 0 through the delay and then the loops; the frame loop (or the sequence
// holding it) moves it on, and each move applies the values and calls the callbacks.
using System;
using System.Collections;

namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent
    {
        private const float TimeTolerance = 0.0001f;

        internal float duration;
        internal float delay;
        internal float timeScale = 1f;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = true;
        internal TweenCallbackEntry onStart;
        internal TweenCallbackEntry onUpdate;
        internal TweenCallbackEntry onComplete;

        // Set while a sequence drives this tween instead of the frame loop.
        internal bool sequenced;

        private float time;
        private bool started;
        private bool complete;
        private bool paused;
        private bool killed;

        public bool isComplete
        {
            get { return complete; }
        }

        internal bool IsKilled
        {
            get { return killed; }
        }

        internal bool IsPaused
        {
            get { return paused; }
            set { paused = value; }
        }

        internal float Time
        {
            get { return time; }
        }

        internal bool Started
        {
            get { return started; }
        }

        // Delay plus all loops; a tween looping for ever counts one loop.
        internal float FullDuration
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        public void Play()
        {
            paused = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Kill()
        {
            if (killed)
            {
                return;
            }
            killed = true;
            OnKilled();
            HOTween.Forget(this);
        }

        // For StartCoroutine: waits until the tween completes (or is killed).
        public IEnumerator WaitForCompletion()
        {
            while (!complete && !killed)
            {
                yield return null;
            }
        }

        // One frame of the frame loop.
        internal void Advance(float deltaTime)
        {
            if (killed || paused || complete)
            {
                return;
            }
            GoTo(time + deltaTime * timeScale);
        }

        // Puts the tween at the given time (delay included), applying its values.
        internal void GoTo(float newTime)
        {
            if (killed)
            {
                return;
            }
            if (TargetGone())
            {
                Kill();
                return;
            }
            bool endless = loops < 0;
            int loopCount = Math.Max(loops, 1);
            float end = delay + duration * loopCount;
            if (newTime < 0f)
            {
                newTime = 0f;
            }
            if (!endless && newTime > end - TimeTolerance)
            {
                // Within a rounding error of the end (frame times add up in floats) is the end.
                newTime = end;
            }
            time = newTime;
            if (newTime < delay || (newTime <= 0f && started))
            {
                // Before the start: a started tween goes back to its start values.
                complete = false;
                if (started)
                {
                    Apply(0f, 0);
                }
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null)
                {
                    onStart.Invoke();
                }
                if (killed)
                {
                    return;
                }
            }
            bool reachedEnd = !endless && newTime >= end;
            int loopIndex;
            float loopTime;
            if (reachedEnd)
            {
                loopIndex = loopCount - 1;
                loopTime = duration;
            }
            else if (duration <= 0f)
            {
                loopIndex = 0;
                loopTime = 0f;
            }
            else
            {
                float inLoops = newTime - delay;
                loopIndex = (int)Math.Floor(inLoops / duration);
                loopTime = inLoops - loopIndex * duration;
            }
            Apply(loopTime, loopIndex);
            if (onUpdate != null)
            {
                onUpdate.Invoke();
            }
            if (reachedEnd)
            {
                if (!complete)
                {
                    complete = true;
                    if (onComplete != null)
                    {
                        onComplete.Invoke();
                    }
                    if (autoKill && !sequenced)
                    {
                        Kill();
                    }
                }
            }
            else
            {
                complete = false;
            }
        }

        // Reads the start values when the tween first starts (after its delay).
        internal abstract void Startup();

        // Applies the values for a time within one loop and the loop's index.
        internal abstract void Apply(float loopTime, int loopIndex);

        internal virtual bool TargetGone()
        {
            return false;
        }

        internal virtual void OnKilled()
        {
        }
    }
}
