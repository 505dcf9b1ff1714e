// Stand-in for HOTween's Holoville.HOTween.LoopType: how a tween with several loops repeats.
namespace Holoville.HOTween
{
    public enum LoopType
    {
        // Each loop starts again from the start values.
        Restart,
        // Every other loop plays backwards along the same ease.
        Yoyo,
        // Every other loop plays backwards with the ease turned around.
        YoyoInverse,
        // Each loop goes on from where the last one ended, by the same change.
        Incremental
    }
}
