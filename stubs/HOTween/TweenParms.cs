// Stand-in for HOTween's Holoville.HOTween.TweenParms: the chained settings of a tween (the
// properties to tween, ease, delay, loops, time scale and callbacks).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal class PropEntry
        {
            public string name;
            public object value;
            public bool relative;
        }

        internal readonly List<PropEntry> props = new List<PropEntry>();
        internal EaseType ease = HOTween.DefaultEase;
        private float delay;
        private int loops = 1;
        private LoopType loopType = LoopType.Restart;
        private float timeScale = 1f;
        private TweenCallbackEntry onStart;
        private TweenCallbackEntry onUpdate;
        private TweenCallbackEntry onComplete;

        public TweenParms Prop(string p_propName, object p_endVal)
        {
            return Prop(p_propName, p_endVal, false);
        }

        public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Add(new PropEntry { name = p_propName, value = p_endVal, relative = p_isRelative });
            return this;
        }

        // Forgets the properties given so far and starts again with this one.
        public TweenParms NewProp(string p_propName, object p_endVal)
        {
            return NewProp(p_propName, p_endVal, false);
        }

        public TweenParms NewProp(string p_propName, object p_endVal, bool p_isRelative)
        {
            props.Clear();
            return Prop(p_propName, p_endVal, p_isRelative);
        }

        public TweenParms Ease(EaseType p_easeType)
        {
            ease = p_easeType;
            return this;
        }

        public TweenParms Delay(float p_delay)
        {
            delay = p_delay;
            return this;
        }

        public TweenParms Loops(int p_loops, LoopType p_loopType)
        {
            loops = p_loops;
            loopType = p_loopType;
            return this;
        }

        public TweenParms TimeScale(float p_timeScale)
        {
            timeScale = p_timeScale;
            return this;
        }

        /// <summary>
        /// This stub ignores the update type, unlike HOTween, which can also run a tween in
        /// LateUpdate, in FixedUpdate or independently of the time scale.
        /// </summary>
        public TweenParms UpdateType(UpdateType p_updateType)
        {
            return this;
        }

        public TweenParms OnStart(TweenDelegate.TweenCallback p_function)
        {
            onStart = new TweenCallbackEntry { Plain = p_function };
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
        {
            onUpdate = new TweenCallbackEntry { Plain = p_function };
            return this;
        }

        public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
        {
            onUpdate = new TweenCallbackEntry { WithParms = p_function, Parms = p_funcParms };
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
        {
            onComplete = new TweenCallbackEntry { Plain = p_function };
            return this;
        }

        // Every caller with parms passes at least one, so `OnComplete(delegate { ... })` takes the
        // plain form instead of being ambiguous between the two.
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object p_funcParm, params object[] p_funcParms)
        {
            object[] parms = new object[p_funcParms.Length + 1];
            parms[0] = p_funcParm;
            p_funcParms.CopyTo(parms, 1);
            onComplete = new TweenCallbackEntry { WithParms = p_function, Parms = parms };
            return this;
        }

        internal void CopyTimingTo(ABSTweenComponent tween)
        {
            tween.delay = delay;
            tween.loops = loops;
            tween.loopType = loopType;
            tween.timeScale = timeScale;
            tween.onStart = onStart;
            tween.onUpdate = onUpdate;
            tween.onComplete = onComplete;
        }
    }
}
