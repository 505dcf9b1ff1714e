// Part of the HOTween stand-in (HOTween's hidden manager component): its Update moves all tweens
// on by Time.deltaTime, so they run on the engine's frame loop.
using UnityEngine;

namespace Holoville.HOTween.Core
{
    internal class HOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            HOTween.Update(Time.deltaTime);
        }
    }
}
