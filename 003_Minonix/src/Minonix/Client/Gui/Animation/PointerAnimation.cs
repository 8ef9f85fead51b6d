using UnityEngine;

namespace Minonix.Client.Gui.Animation
{
    /// <summary>
    /// Tutorial pointer arrow: turned and scaled once, then it pokes along its own direction until
    /// deactivated.
    /// </summary>
    public class PointerAnimation : MonoBehaviour
    {
        private Vector3 _startPosition;

        public void SetStartRotation(float angle)
        {
            SetStartRotation(angle, transform.localScale);
        }

        public void SetStartRotation(float angle, Vector3 scale)
        {
            transform.localEulerAngles = new Vector3(0, 0, angle);
            transform.localScale = scale;
            _startPosition = transform.localPosition;
        }

        /// <summary>
        /// Each Play starts again from where the pointer stood when it was turned.
        /// </summary>
        public void Play()
        {
            Go.killAllTweensWithTarget(transform);
            gameObject.SetActive(true);
            transform.localPosition = _startPosition;
            Go.to(transform, 0.5f, new GoTweenConfig()
                .localPosition(transform.localRotation * Vector3.down * 0.5f, true)
                .setEaseType(GoEaseType.CubicOut)
                .setIterations(-1, GoLoopType.PingPong));
        }

        public void Deactivate()
        {
            Go.killAllTweensWithTarget(transform);
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            Go.killAllTweensWithTarget(transform);
        }
    }
}
