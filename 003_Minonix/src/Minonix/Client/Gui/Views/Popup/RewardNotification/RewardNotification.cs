/*
 * A reward banner that slides down from the top edge of the screen and back up. Awake measures the
 * collider height and places the panel at the camera's top screen extent. Appear tweens it down by
 * that height over 0.3 seconds and, unless the CollectRewardVO is a tutorial, schedules HideEffect
 * after _duration seconds to slide back up and close. Pressing collect detaches its own handler,
 * raises CollectRewardAction, and also slides back before closing. Hide cancels a pending
 * HideEffect, deactivates the panel and completes at once.
 */
using System;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.RewardNotification
{
    public class RewardNotification : BasePopup
    {
        [SerializeField]
        private Collider _boxCollider;

        [SerializeField]
        private Transform _screenRectTransform;

        [SerializeField]
        [Space(20)]
        private tk2dSprite _taskIcon;

        [SerializeField]
        private tk2dSprite _achTaskIcon;

        [SerializeField]
        private tk2dSprite _rewardIcon;

        [SerializeField]
        private tk2dUIItem _collectButton;

        [SerializeField]
        private Text _collectBtnText;

        [SerializeField]
        private LocalizedText _rewardCompleteText;

        [SerializeField]
        private Transform _tutorialMarker;

        public event Action CollectRewardAction;
        public event Action InitAction;

        private tk2dCamera _cameraController;
        private float height;
        private int _currentGoalId;
        private Vector3 _startPosition;
        /// <summary>
        /// Delay in seconds before HideEffect runs through Invoke.
        /// </summary>
        private int _duration = 2;

        public override void Initialize()
        {
            base.Initialize();
            if (InitAction != null)
            {
                InitAction();
            }
        }

        protected override void Awake()
        {
            // The collider's world-space y size becomes the slide distance used in Appear.
            height = _boxCollider.bounds.size.y;
            _startPosition = new Vector3(_screenRectTransform.position.x, GetYTopPosition(), _screenRectTransform.position.z);
            _screenRectTransform.position = _startPosition;
        }

        private void CollectButtonClickHandler()
        {
            _collectButton.OnClick -= CollectButtonClickHandler;

            if (CollectRewardAction != null)
            {
                CollectRewardAction();
            }

            // Close runs only when the slide-up tween completes.
            Go.to(_screenRectTransform, 0.3f, new GoTweenConfig()
                .localPosition(_startPosition, false)
                .setEaseType(GoEaseType.Linear)
                .onComplete(e => Close()));
        }

        protected override void OnEnable()
        {
            _collectButton.OnClick += CollectButtonClickHandler;
        }

        protected override void OnDisable()
        {
            _collectButton.OnClick -= CollectButtonClickHandler;
        }

        protected override void InitStartPosition()
        {
        }

        public override void Appear()
        {
            // Killing earlier tweens on the panel stops a slide that is still running from
            // competing with the new one.
            Go.killAllTweensWithTarget(_screenRectTransform);
            var config = new GoTweenConfig();

            config
                .position(new Vector3(_startPosition.x, _startPosition.y - height, _startPosition.z), false)
                .setEaseType(GoEaseType.Linear).onComplete(tween => AppearComplete());

            Go.to(_screenRectTransform, 0.3f, config);
            // Appear expects a CollectRewardVO. Tutorial rewards get no timed hide and stay on
            // screen until collected.
            var value = ValueObject as PopupVO.CollectRewardVO;
            if (!value.IsTutorial)
            {
                Invoke("HideEffect", _duration);
            }
        }

        private void HideEffect()
        {
            Go.to(_screenRectTransform, 0.3f, new GoTweenConfig()
                .position(_startPosition, false)
                .setEaseType(GoEaseType.Linear)
                .onComplete(e => Close()));
        }

        public override void Hide()
        {
            CancelInvoke();
            _screenRectTransform.gameObject.SetActive(false);
            HideComplete();
        }

        /// <summary>
        /// Caches the first tk2dCamera found. If none exists, the top is 0, so the panel starts at
        /// y 0.
        /// </summary>
        private float GetYTopPosition()
        {
            if (_cameraController != null)
            {
                return _cameraController.ScreenExtents.yMax;
            }

            _cameraController = FindObjectOfType<tk2dCamera>();

            return _cameraController != null ? _cameraController.ScreenExtents.yMax : 0;
        }

        public tk2dUIItem CollectButton
        {
            get { return _collectButton; }
        }

        public Transform TutorialMarker
        {
            get { return _tutorialMarker; }
        }
    }
}
