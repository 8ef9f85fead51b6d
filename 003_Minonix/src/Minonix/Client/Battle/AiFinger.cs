/*
 * Animates a pointer that shows a move on the board, moving its parent transform rather than its
 * own. SetData stores start and end points, and Show places the pointer at the start and plays the
 * start animation. The two private event handlers have no callers here, so they run from outside,
 * such as Animator events. Together they tween to _to and then either restart the loop or, after
 * Hide, deactivate the object.
 */
using UnityEngine;

namespace Minonix.Client.Battle
{
    public class AiFinger : MonoBehaviour
    {
        private const string FinalStateName = "Cursor_end";
        private const string StartStateName = "Cursor_Start";

        [SerializeField]
        private Animator _animator;
        private Transform _transform;

        /// <summary>
        /// Set by Hide so that the next final event deactivates the object instead of restarting
        /// the loop.
        /// </summary>
        private bool _isHide;
        private bool _isHasData;

        private Vector3 _from = Vector3.zero;
        private Vector3 _to = Vector3.zero;

        private float _moveTime = 0.3f;
        private float _waitTime = 0.5f;

        private void OnEnable()
        {
            // Re-enabling without data turns the object straight back off.
            ThisTransform.gameObject.SetActive(_isHasData);
        }

        public void OnDestroy()
        {
            Go.killAllTweensWithTarget(ThisTransform);
        }

        private void PressedAnimationEventHandler()
        {
            // Vector3.zero means "no target" (Hide sets it), so the pointer tweens in place.
            if (_to == Vector3.zero)
            {
                _to = _from;
            }

            Go.to(ThisTransform, _moveTime, new GoTweenConfig()
                .position(_to, false)
                .setDelay(_waitTime)
                .setEaseType(GoEaseType.Linear)
                .onComplete(tween =>
                {
                    _animator.Play(FinalStateName);
                }));
        }

        private void FinalAnimationEventHandler()
        {
            if (!_isHide)
            {
                _animator.Play(StartStateName);
                _isHide = false;
            }
            else
            {
                _animator.StopPlayback();
                ThisTransform.gameObject.SetActive(false);
            }

            // Resetting to _from after every final event makes each loop begin at the same point.
            ThisTransform.position = _from;
        }

        public void Show()
        {
            // Old tweens are killed first so that a running move cannot pull the pointer away from
            // the new start.
            Go.killAllTweensWithTarget(ThisTransform);

            if (_isHasData)
            {
                ThisTransform.gameObject.SetActive(true);

                ThisTransform.position = _from;
                _animator.Play(StartStateName);
            }
        }

        public void Hide()
        {
            if (_isHasData)
            {
                _isHasData = false;
                _isHide = true;
                _animator.Play(FinalStateName);
                _to = Vector3.zero;
            }
        }

        public void SetData(Vector3 from, Vector3 to, Vector2 space)
        {
            _isHasData = true;
            _isHide = false;

            // Only the start point is offset by space, and z keeps the parent's depth; for
            // example, from (1,2,0) with space (0.5,-0.5) gives (1.5,1.5,z).
            _from = new Vector3(from.x + space.x, from.y + space.y, ThisTransform.position.z);

            // A zero target means no movement, so _to becomes the start point.
            if (to != Vector3.zero)
            {
                _to = new Vector3(to.x, to.y, ThisTransform.position.z);
            }
            else
            {
                _to = new Vector3(_from.x, _from.y, ThisTransform.position.z);
            }
        }

        private Transform ThisTransform
        {
            get
            {
                // The parent transform is cached on first use.
                return _transform ?? (_transform = transform.parent);
            }
        }
    }
}
