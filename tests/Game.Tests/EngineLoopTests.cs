using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A game MonoBehaviour runs on the engine stand-in's frame loop.</summary>
    public class EngineLoopTests
    {
        [Fact]
        public void PrefabLifeTimeDestroysItsObjectAfterItsLifeTime()
        {
            // Engine state is static and shared, which is why parallel tests are disabled and each
            // test resets first.
            Engine.Reset();
            var effect = new GameObject("effect");
            effect.AddComponent<PrefabLifeTime>().pfLifeTime = 1.0f;

            // At 30 frames per second, 15 frames is 0.5 s, half of the 1.0 s life time. The next
            // 20 frames bring the total to 35, past 30.
            Engine.Step(15);
            Assert.True(effect != null, "still alive half way through its life time");

            Engine.Step(20);
            // UnityEngine.Object's overloaded == makes a destroyed object compare equal to null,
            // even though the reference is still held.
            Assert.True(effect == null, "destroyed once its life time is over");
        }
    }
}
