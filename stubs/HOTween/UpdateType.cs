// Stand-in for HOTween's Holoville.HOTween.UpdateType: which frame step drives a tween. The game
// only passes the value through; every tween here advances in the frame's Update.
namespace Holoville.HOTween
{
    public enum UpdateType
    {
        Update
    }
}
