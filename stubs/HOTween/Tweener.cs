// Stand-in for HOTween's Holoville.HOTween.Tweener: one tween of a target's fields and properties,
// made by HOTween.To or HOTween.From, with its ease, delay, loops and callbacks.
using System;
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        private readonly object target;
        private readonly EaseType ease;
        private readonly bool isFrom;
        private readonly List<PropertyTween> properties = new List<PropertyTween>();

        internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
        {
            this.target = target;
            this.duration = duration;
            this.isFrom = isFrom;
            ease = parms.ease;
            parms.CopyTimingTo(this);
            foreach (TweenParms.PropEntry entry in parms.props)
            {
                PropertyTween property = PropertyTween.Create(target, entry.name, entry.value, entry.relative);
                if (property != null)
                {
                    properties.Add(property);
                }
            }
            if (isFrom)
            {
                // A From tween shows its start values at once.
                foreach (PropertyTween property in properties)
                {
                    property.SetupFrom(target);
                }
            }
        }

        internal override void Startup()
        {
            if (!sequenced)
            {
                HOTween.TakeOver(this);
            }
            if (isFrom)
            {
                return;
            }
            foreach (PropertyTween property in properties)
            {
                property.SetupTo(target);
            }
        }

        // Drops the properties that the starting tween also tweens on the same target; a tween
        // left with none is killed.
        internal void GiveUp(Tweener starting)
        {
            if (!ReferenceEquals(target, starting.target))
            {
                return;
            }
            int before = properties.Count;
            properties.RemoveAll(mine => starting.properties.Exists(theirs => theirs.Name == mine.Name));
            if (properties.Count == 0 && before > 0)
            {
                Kill();
            }
        }

        internal override void Apply(float loopTime, int loopIndex)
        {
            float share = duration > 0f ? loopTime / duration : 1f;
            bool backLeg = (loopType == LoopType.Yoyo || loopType == LoopType.YoyoInverse) && loopIndex % 2 == 1;
            float factor;
            if (!backLeg)
            {
                factor = EaseCurves.Evaluate(ease, share);
            }
            else if (loopType == LoopType.Yoyo)
            {
                factor = EaseCurves.Evaluate(ease, 1f - share);
            }
            else
            {
                factor = 1f - EaseCurves.Evaluate(ease, share);
            }
            int increments = loopType == LoopType.Incremental ? loopIndex : 0;
            foreach (PropertyTween property in properties)
            {
                property.Apply(target, factor, increments);
            }
        }

        internal override bool TargetGone()
        {
            UnityEngine.Object unityObject = target as UnityEngine.Object;
            return target == null || (!ReferenceEquals(unityObject, null) && unityObject == null);
        }
    }
}
