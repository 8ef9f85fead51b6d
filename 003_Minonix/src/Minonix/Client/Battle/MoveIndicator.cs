/*
 * Animates a turn indicator while enabled. The arrow bobs one unit down and back, and the second
 * transform pulses to 1.1 scale. Both loop without end, and both tweens are killed on disable.
 */
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Battle
{
    /// <summary>
    /// Indicator of turn.
    /// </summary>
    [AddComponentMenu("Minonix/Battle/Move Indicator")]
    public class MoveIndicator : MonoBehaviour
    {
        #region Fields

        private Vector3 _arrowInitPosition;

        [SerializeField]
        private Transform _arrow;

        [SerializeField]
        private Transform _down;

        #endregion

        #region Service Methods

        private void Awake()
        {
            _arrowInitPosition = _arrow.localPosition;
        }

        private void OnEnable()
        {
            // Position and scale are reset on each enable, so a restart begins from the rest pose
            // and not where the killed tween stopped.
            _arrow.localPosition = _arrowInitPosition;
            Go.to(_arrow, 0.5f, new GoTweenConfig()
                .localPosition(Vector3.down, true)
                .setEaseType(GoEaseType.CubicOut)
                .setIterations(-1, GoLoopType.PingPong));

            _down.localScale = Vector3.one;
            Go.to(_down, 0.5f, new GoTweenConfig()
                .scale(1.1f, false)
                .setEaseType(GoEaseType.CubicOut)
                .setIterations(-1, GoLoopType.PingPong));
        }

        private void OnDisable()
        {
            Go.killAllTweensWithTarget(_arrow);
            Go.killAllTweensWithTarget(_down);
        }

        #endregion
    }
}
