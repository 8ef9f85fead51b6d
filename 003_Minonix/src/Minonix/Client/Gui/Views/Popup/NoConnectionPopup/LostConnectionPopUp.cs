/*
 * Shows a modal popup over a background that slides down into place. When its retry button is
 * clicked it slides back up, hides itself and then runs the action passed to Show once. Awake
 * records the popup's resting position, and both tweens use it as their anchor, so the transform
 * must start there in the scene. Active tracks whether the popup is currently shown.
 */
using System;
using UnityEngine;
using Minonix.Client.Sounds;

namespace Minonix.Client.Gui.Views.Popup.NoConnectionPopup
{
    public class LostConnectionPopUp : MonoBehaviour
    {
        /// <summary>
        /// Vertical offset in world units added to the resting y for the off-screen start and end
        /// positions; for example, a resting y of 0 gives a start y of 30.
        /// </summary>
        private const int AnimStep = 30;
        private const float AnimTime = 0.5f;
        [SerializeField]
        private tk2dUIItem _retryButton;
        [SerializeField]
        private Transform _popUpTransform;
        [SerializeField]
        private GameObject _background;
        [SerializeField]
        private AudioStatics _openSound = AudioStatics.CardSelect;
        [SerializeField]
        private AudioStatics _closeSound = AudioStatics.Click;
        private Vector3 _startPosition;

        /// <summary>
        /// Holds the action to run after the hide animation. It is cleared before it is invoked, so
        /// one Show leads to at most one call.
        /// </summary>
        private event Action _callback; 

        public bool Active { get; private set;}

        public void Show(Action callBack)
        {
            _callback = callBack;
            SoundController.Instance.PlayOneShot(_openSound);
            AnimateWindowShow();
        }

        public void Deactivate()
        {
            Active = false;
            _popUpTransform.gameObject.SetActive(false);
            _background.gameObject.SetActive(false);
        }

        private void Awake()
        {
            _startPosition = _popUpTransform.position;
        }

        void OnEnable()
        {
            _retryButton.OnClick += RetryButtonClickHandler;
        }

        void OnDisable()
        {
            _retryButton.OnClick -= RetryButtonClickHandler;
        }

        private void RetryButtonClickHandler()
        {
            AnimateWindowHide();
        }

        /// <summary>
        /// Kills any running tweens so none keeps moving a destroyed transform.
        /// </summary>
        void OnDestroy()
        {
            Go.killAllTweensWithTarget(_popUpTransform);
        }

        private void AnimateWindowShow()
        {
            // Stops any running show or hide tween first, so a hide still in progress cannot
            // finish and call Deactivate after this show.
            Go.killAllTweensWithTarget(_popUpTransform);
            Active = true;
            _popUpTransform.gameObject.SetActive(true);
            _background.gameObject.SetActive(true);
            _popUpTransform.position = new Vector3(_startPosition.x, _startPosition.y + AnimStep, _startPosition.z);
            Go.to(_popUpTransform, AnimTime, new GoTweenConfig()
					.position(_startPosition, false)
					.setEaseType(GoEaseType.BackInOut));
            
        }

        private void AnimateWindowHide()
        {
            SoundController.Instance.PlayOneShot(_closeSound);
            Go.killAllTweensWithTarget(_popUpTransform);

            var goConfig = new GoTweenConfig()
                    .position(new Vector3(_startPosition.x, _startPosition.y + AnimStep, _startPosition.z), false)
                    .setEaseType(GoEaseType.BackInOut)
                    .onComplete((tween) =>
                    {
                        Deactivate();
                        if (_callback != null)
                        {
                            // Copies and clears the field before calling, so a callback that calls
                            // Show again keeps its new action.
                            var callback = _callback;
                            _callback = null;
                            callback();
                        }
                    });
            Go.to(_popUpTransform, AnimTime, goConfig);
        }
    }
}
