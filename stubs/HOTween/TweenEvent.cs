// Stand-in for HOTween's Holoville.HOTween.TweenEvent: what a callback with parameters receives:
// the parameters given with the callback.
namespace Holoville.HOTween
{
    public class TweenEvent
    {
        private readonly object[] parameters;

        internal TweenEvent(object[] parms)
        {
            parameters = parms;
        }

        public object[] parms
        {
            get { return parameters; }
        }
    }
}
