// Stand-in for HOTween's Holoville.HOTween.Core.TweenDelegate: the callback types of tweens and
// sequences, without and with a TweenEvent.
namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();

        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }

    // One callback as given to a parms object: the plain kind or the kind with parameters.
    internal class TweenCallbackEntry
    {
        public TweenDelegate.TweenCallback Plain;
        public TweenDelegate.TweenCallbackWParms WithParms;
        public object[] Parms;

        public void Invoke()
        {
            if (Plain != null)
            {
                Plain();
            }
            else if (WithParms != null)
            {
                WithParms(new TweenEvent(Parms));
            }
        }
    }
}
