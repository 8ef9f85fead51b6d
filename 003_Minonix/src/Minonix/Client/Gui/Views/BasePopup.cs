/*
 * Base popup behaviour shared by the popups below. Initialize plays the open sound and starts a
 * half-second Go tween that slides the view to ViewStartPosition; only when that slide ends does
 * the popup mark itself active and listen for the Android back event. Close runs the OnClose hook,
 * plays the close sound and drops the close-button and back handlers. It then slides the view 30
 * units up over half a second, deactivates it, snaps the transform back to ViewStartPosition and
 * raises the hide-complete event. The close button is wired to Close in OnEnable and unwired in
 * OnDisable and Close.
 */
using System.Collections;
using Minonix.Client.Gui.Services;
using Minonix.Client.Sounds;
using UnityEngine;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views {
    public class BasePopup : AbstractView
    {
        /// <summary>
        /// Optional; when unassigned, no click handler is attached or removed.
        /// </summary>
        [SerializeField]
        protected tk2dUIItem _closeButton;
        [SerializeField]
        protected AudioStatics _openSound = AudioStatics.CardSelect;
        [SerializeField]
        protected AudioStatics _closeSound = AudioStatics.Click;

        public tk2dUIItem CloseButton
        {
            get { return _closeButton; }
        }

        /// <summary>
        /// Initialize chains straight into OnInitComplete, so the show animation begins as soon as
        /// base setup returns.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            OnInitComplete();
        }

        public override void OnInitComplete()
        {
            SoundController.Instance.PlayOneShot(_openSound);
            Appear();
        }

        /// <summary>
        /// Handlers are unsubscribed before hiding, so clicks or back presses during the
        /// half-second hide animation no longer reach Close.
        /// </summary>
        public override void Close()
        {
            OnClose();
            SoundController.Instance.PlayOneShot(_closeSound);
            if (_closeButton != null)
            {
                _closeButton.OnClick -= Close;
            }
            Widgets.EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            Hide();
            InvokeOnCloseView(this);
        }

        /// <summary>
        /// Unity can't start a coroutine on an inactive object. In that case no animation runs and
        /// AppearComplete is never reached, which leaves IsActiveNow false and the back event
        /// unhooked.
        /// </summary>
        public override void Appear()
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(AnimateWindowShow());
            }
        }

        /// <summary>
        /// IsActiveNow drops at once, before the animation. If the object is inactive, HideComplete
        /// and the hide event are not raised.
        /// </summary>
        public override void Hide()
        {
            IsActiveNow = false;
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(AnimateWindowHide());
            }
        }

        public virtual IEnumerator AnimateWindowShow()
        {
            Go.killAllTweensWithTarget(this);
            Go.to(ViewTransform, 0.5f, new GoTweenConfig().position(new Vector3(ViewStartPosition.x, ViewStartPosition.y, PositionZ)).setEaseType(GoEaseType.BackInOut));
            // Waits the same 0.5 s as the tween, so AppearComplete fires when the slide ends.
            yield return new WaitForSeconds(0.5f);
            AppearComplete();
        }

        public virtual IEnumerator AnimateWindowHide()
        {
            // Slides to 30 units above the resting point, the same offset InitStartPosition places
            // the view at.
            Go.to(ViewTransform, 0.5f, new GoTweenConfig().position(new Vector3(ViewStartPosition.x, ViewStartPosition.y + 30, PositionZ)).setEaseType(GoEaseType.BackInOut));
            yield return new WaitForSeconds(0.5f);

			// The transform is reset to ViewStartPosition only after deactivation, so the jump
			// back is not visible.
			Deactivate();
			ViewTransform.position = ViewStartPosition;
			HideComplete();
        }

        public virtual void HideComplete()
        {
            InvokeOnHideViewComplete(this);
        }

        public virtual void AppearComplete()
        {
            InvokeOnAppearViewComplete();
            IsActiveNow = true;
            // Back handling starts only once the show animation has finished, so a back press
            // mid-slide does nothing.
            Widgets.EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
        }

        public override string GetTitle()
        {
            return Name;
        }

        public override void OnLoad(System.Action onComplete = null)
        {
            
        }

        public override void OnUnload(System.Action onComplete = null)
        {
            
        }

        protected void Deactivate()
        {
            ViewTransform.gameObject.SetActive(false);
        }

        [UsedImplicitly]
        protected override void OnEnable()
        {
            base.OnEnable();

            if (_closeButton != null)
            {
                _closeButton.OnClick += Close;
            }
        }

        protected virtual void OnDisable()
        {
            if (_closeButton != null)
            {
                _closeButton.OnClick -= Close;
            }
            Widgets.EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
        }

        /// <summary>
        /// Detaches itself before closing, so one back press leads to one Close call.
        /// </summary>
        protected virtual void EventControllerOnAndroidBackClick(bool flag)
        {
            Widgets.EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            Close();
        }

        protected virtual void OnClose()
        {
            
        }

        /// <summary>
        /// Kills tweens on both this component and ViewTransform, so no tween keeps driving a
        /// destroyed transform.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Go.killAllTweensWithTarget(this);
            Go.killAllTweensWithTarget(ViewTransform);
        }

        /// <summary>
        /// Places the view 30 units above its resting point, where AnimateWindowShow starts its
        /// slide down.
        /// </summary>
        protected override void InitStartPosition()
        {
            ViewTransform.position = new Vector3(ViewStartPosition.x, ViewStartPosition.y + 30, PositionZ);
        }
    }
}
