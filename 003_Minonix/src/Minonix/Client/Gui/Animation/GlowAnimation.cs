using UnityEngine;

namespace Minonix.Client.Gui.Animation
{
    /// <summary>
    /// Tutorial glow behind a highlighted object; Play makes it pulse until it is destroyed.
    /// </summary>
    public class GlowAnimation : MonoBehaviour
    {
        public void Play()
        {
            Go.killAllTweensWithTarget(transform);
            transform.localScale = Vector3.one;
            Go.to(transform, 0.7f, new GoTweenConfig()
                .scale(1.1f, false)
                .setEaseType(GoEaseType.SineInOut)
                .setIterations(-1, GoLoopType.PingPong));
        }

        private void OnDestroy()
        {
            Go.killAllTweensWithTarget(transform);
        }
    }
}
