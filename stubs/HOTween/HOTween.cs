// Stand-in for HOTween's Holoville.HOTween.HOTween: makes tweens (To, From) and controls all of
// them (Kill, Pause, Play). Tweens run on the engine's frame loop through a hidden GameObject kept
// across scene loads; it is made again on the next use after Engine.Reset destroyed it.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween
    {
        internal const EaseType DefaultEase = EaseType.EaseOutQuart;

        private static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
        private static HOTweenRunner runner;
        private static bool overwrite;

        // With the overwrite manager on, a tween that starts takes its properties away from the
        // other running tweens of the same target.
        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
        {
            EnsureRunner();
            overwrite = p_allowOverwriteManager;
        }

        // Tweens the target's fields and properties from their values to the given ones.
        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener tweener = new Tweener(p_target, p_duration, p_parms, false);
            Add(tweener);
            return tweener;
        }

        // Tweens the target's fields and properties from the given values to their current ones.
        public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener tweener = new Tweener(p_target, p_duration, p_parms, true);
            Add(tweener);
            return tweener;
        }

        public static int Kill()
        {
            List<ABSTweenComponent> all = new List<ABSTweenComponent>(tweens);
            foreach (ABSTweenComponent tween in all)
            {
                tween.Kill();
            }
            tweens.Clear();
            return all.Count;
        }

        public static int Pause()
        {
            foreach (ABSTweenComponent tween in tweens)
            {
                tween.Pause();
            }
            return tweens.Count;
        }

        public static int Play()
        {
            foreach (ABSTweenComponent tween in tweens)
            {
                tween.Play();
            }
            return tweens.Count;
        }

        internal static void Add(ABSTweenComponent tween)
        {
            EnsureRunner();
            tweens.Add(tween);
        }

        internal static void TakeOver(Tweener starting)
        {
            if (!overwrite)
            {
                return;
            }
            foreach (ABSTweenComponent tween in tweens.ToArray())
            {
                Tweener other = tween as Tweener;
                if (other != null && other != starting && !other.IsKilled && other.Started)
                {
                    other.GiveUp(starting);
                }
            }
        }

        internal static void Forget(ABSTweenComponent tween)
        {
            tweens.Remove(tween);
        }

        // One frame: moves every running tween on by the frame's time.
        internal static void Update(float deltaTime)
        {
            foreach (ABSTweenComponent tween in tweens.ToArray())
            {
                if (tween.IsKilled)
                {
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("HOTween: a tween failed and is killed: " + e);
                    tween.Kill();
                }
            }
        }

        private static void EnsureRunner()
        {
            if (runner != null)
            {
                return;
            }
            if (!ReferenceEquals(runner, null))
            {
                // The runner was destroyed (Engine.Reset): its tweens and settings belonged to the
                // old world.
                tweens.Clear();
                overwrite = false;
            }
            GameObject holder = new GameObject("HOTween");
            Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<HOTweenRunner>();
        }
    }
}
