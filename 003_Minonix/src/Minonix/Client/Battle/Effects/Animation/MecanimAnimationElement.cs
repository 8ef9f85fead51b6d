/*
 * Effect element driven by an Animator. Play enters _startStateName. If _stopStateName is set,
 * Stop enters that state and keeps the callback. OnUpdate then waits for that state to finish,
 * plus _completeOvertime, before it hides the object and calls the callback.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.Animation
{
    public class MecanimAnimationElement : EffectAnimationElement
    {
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private string _startStateName;

        [SerializeField]
        private string _stopStateName;

        /// <summary>
        /// Extra seconds to wait after the stop state's clip ends before completing.
        /// </summary>
        [SerializeField]
        private float _completeOvertime;

        private Action _onCompleteCallback;

        private bool _isStopping;

        public override void Play()
        {
            base.Play();
            _animator.Play(_startStateName);
            // Clears any pending stop, so a replay stops OnUpdate from finishing the element.
            _isStopping = false;
        }

        public override void Stop(Action onComplete)
        {
            if (string.IsNullOrEmpty(_stopStateName))
            {
                base.Stop(onComplete);
            }
            else
            {
                _onCompleteCallback = onComplete;
                _animator.Play(_stopStateName);
                _isStopping = true;
            }
        }

        /// <summary>
        /// It completes only when layer 0 is in the stop state, not in a transition, and past the
        /// threshold. For example, a clip length of 2 with overtime 1 gives mul 1.5, which is 3
        /// seconds into the stop state.
        /// </summary>
        protected override void OnUpdate(float deltaTime)
        {
            if (!_isStopping)
            {
                return;
            }

            var info = _animator.GetCurrentAnimatorStateInfo(0);
            var mul = 1 + _completeOvertime/info.length;
            if (info.IsName(_stopStateName) && info.normalizedTime > mul && !_animator.IsInTransition(0))
            {
                _isStopping = false;
                _animator.Stop();
                // base.Stop deactivates the object and invokes the stored callback; the field is
                // cleared afterwards so it cannot run twice.
                base.Stop(_onCompleteCallback);
                _onCompleteCallback = null;
            }
        }
    }
}
