// Stand-in for HOTween's Holoville.HOTween.TweenEvent: what a callback with parameters receives,
// the tween that called it and the parameters given with the callback.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public class TweenEvent
    {
        private readonly ABSTweenComponent tweenComponent;
        private readonly object[] parameters;

        internal TweenEvent(ABSTweenComponent tween, object[] parms)
        {
            tweenComponent = tween;
            parameters = parms;
        }

        public ABSTweenComponent tween
        {
            get { return tweenComponent; }
        }

        public object[] parms
        {
            get { return parameters; }
        }
    }
}
