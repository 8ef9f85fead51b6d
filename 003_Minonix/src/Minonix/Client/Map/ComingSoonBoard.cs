/*
 * Shows or hides a board whose content sits on an Animator's object. Show displays it with the
 * animator disabled, so it appears without playing. ShowAnimated enables the animator and polls
 * layer 0 each frame until the current state reaches normalized time 1, then runs the callback.
 * Hide stops that polling, so a hidden board never fires its callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Minonix.Client.Map
{
    internal class ComingSoonBoard : MonoBehaviour
    {
        #region private_fields

        [SerializeField]
        private Animator _animator;

        #endregion

        #region methods

        public void Show()
        {
            _animator.enabled = false;

            this._animator.gameObject.SetActive(true);
        }

        public void ShowAnimated(Action onComplete)
        {
            this._animator.enabled = true;

            this._animator.gameObject.SetActive(true);

            StartCoroutine(WaitAnimationCoroutine(onComplete));
        }

        public void Hide()
        {
            // The coroutine runs on this component, not on the animator's object, so deactivating
            // that object alone would not stop it.
            StopAllCoroutines();

            this._animator.gameObject.SetActive(false);
        }


        private IEnumerator WaitAnimationCoroutine(Action onComplete)
        {
            while (true)
            {
                var stateInfo = _animator.GetCurrentAnimatorStateInfo(0);

                if (stateInfo.normalizedTime >= 1.0f)
                {
                    break;
                }

                yield return null;
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }

        #endregion
    }
}
