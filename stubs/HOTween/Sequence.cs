// Stand-in for HOTween's Holoville.HOTween.Sequence: tweens, intervals and callbacks one after
// another on one timeline, with loops. A sequence is made paused; Play starts it. The tweens put
// in it stop running on their own and follow the sequence's time.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Sequence : ABSTweenComponent
    {
        private class Item
        {
            public float start;
            public ABSTweenComponent tween;
            public TweenDelegate.TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();
        // The sequence time last applied; below 0 before the first move of a loop.
        private float position = -1f;
        private int lastLoop;

        public Sequence()
            : this(null)
        {
        }

        public Sequence(SequenceParms p_parms)
        {
            if (p_parms != null)
            {
                p_parms.CopyTo(this);
            }
            IsPaused = true;
            HOTween.Add(this);
        }

        public float Append(ABSTweenComponent p_twMember)
        {
            HOTween.Forget(p_twMember);
            p_twMember.sequenced = true;
            items.Add(new Item { start = duration, tween = p_twMember });
            duration += p_twMember.FullDuration;
            return duration;
        }

        public float AppendInterval(float p_duration)
        {
            duration += p_duration;
            return duration;
        }

        public float AppendCallback(TweenDelegate.TweenCallback p_callback)
        {
            items.Add(new Item { start = duration, callback = p_callback });
            return duration;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float loopTime, int loopIndex)
        {
            float target = IsBackLeg(loopIndex) ? duration - loopTime : loopTime;
            if (loopIndex != lastLoop)
            {
                // The last loop ends where it was going; a restarting loop then goes back to the
                // start, last member first.
                MoveTo(IsBackLeg(lastLoop) ? 0f : duration);
                if (!IsBackLeg(loopIndex) && loopType != LoopType.Yoyo && loopType != LoopType.YoyoInverse)
                {
                    for (int i = items.Count - 1; i >= 0; i--)
                    {
                        if (items[i].tween != null)
                        {
                            items[i].tween.GoTo(0f);
                        }
                    }
                    position = -1f;
                }
                lastLoop = loopIndex;
            }
            MoveTo(target);
        }

        private bool IsBackLeg(int loopIndex)
        {
            return (loopType == LoopType.Yoyo || loopType == LoopType.YoyoInverse) && loopIndex % 2 == 1;
        }

        // Puts every member at the sequence time; callbacks fire when the time passes them going
        // forward.
        private void MoveTo(float target)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Item item = items[i];
                if (item.tween != null && item.start > target && item.tween.Started)
                {
                    item.tween.GoTo(0f);
                }
            }
            foreach (Item item in items)
            {
                if (item.start > target)
                {
                    continue;
                }
                if (item.tween != null)
                {
                    float local = target - item.start;
                    if (local != item.tween.Time || !item.tween.Started)
                    {
                        item.tween.GoTo(local);
                    }
                }
                else if (item.start > position)
                {
                    item.callback();
                }
            }
            position = target;
        }

        internal override void OnKilled()
        {
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.Kill();
                }
            }
        }
    }
}
