/*
 * Drives a popup's life cycle on top of AbstractView, with typed data of type T taken from
 * ValueObject. Initialize runs the base setup, then the subclass Init hook, then OnInitComplete,
 * which plays the open sound and calls Appear. Appear keeps the close button disabled until the
 * appear animation ends. It then marks the popup active, raises the appear-complete event and
 * starts listening for the Android back button. Close plays a sound, drops the close and
 * back-button handlers, calls Hide and then raises the close event. Hide plays the hide animation
 * unless ForceClose is set, then clears Data, deactivates the object and resets its position.
 */
using Minonix.Client.Gui.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Services.Transition;
using Minonix.Client.Gui.Widgets;
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Minonix.Client.Sounds;

namespace Minonix.Client.Gui.Views
{
    public abstract class HeroesPopup<T> : AbstractView where T : IValueObject
    {
        #region Fields

        [SerializeField] protected tk2dUIItem _closeButton;
        [SerializeField] protected ViewAnimator _appearAnimator;
        [SerializeField] protected ViewAnimator _hideAnimator;

        /// <summary>
        /// Cached typed copy of ValueObject, filled lazily by the Data getter.
        /// </summary>
        private T _data;
        /// <summary>
        /// Subclass setup hook, called after base.Initialize and before the open sound and appear
        /// animation.
        /// </summary>
        protected abstract void Init();
        [SerializeField] protected AudioStatics _openSound = AudioStatics.CardSelect;
        [SerializeField] protected AudioStatics _closeSound = AudioStatics.Click;
        #endregion

        internal T Data
        {
            get
            {
                // The first read casts ValueObject and caches it. OnHideAnimationComplete resets
                // the cache to default, so the next read casts again.
                if (_data == null)
                {
                    _data = (T) ValueObject;
                }
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        #region Common Methods

        public override void Initialize()
        {
            base.Initialize();
            Init();
            OnInitComplete();
        }

        public override void OnInitComplete()
        {
            // The open sound starts together with the appear animation, not after it.
            SoundController.Instance.PlayOneShot(_openSound);
            Appear();
        }

        protected override void InitStartPosition()
        {
        }

        public override void Appear()
        {
            // The close button stays disabled while the popup animates in, and OnAnimationComplete
            // turns it back on.
            if (_closeButton != null)
            {
                _closeButton.enabled = false;
            }
            if (_appearAnimator != null)
            {
                // OnAnimationComplete detaches this handler, so each Appear adds exactly one
                // pending subscription.
                _appearAnimator.OnAnimationComplete += OnAnimationComplete;
                _appearAnimator.Play();
            }
            else
            {
                // Without an appear animator, the completion steps run at once within this call.
                OnAnimationComplete();
            }
        }

        public override void Hide()
        {
            // The popup counts as inactive from the start of hiding, not only once the animation
            // ends.
            IsActiveNow = false;
            // ForceClose skips the hide animation and finishes the hide within this call.
            if (_hideAnimator != null && !ForceClose)
            {
                _hideAnimator.OnAnimationComplete += OnHideAnimationComplete;
                _hideAnimator.Play();
            }
            else
            {
                OnHideAnimationComplete();
            }
        }

        protected virtual void OnAnimationComplete()
        {
            if (_appearAnimator != null)
            {
                _appearAnimator.OnAnimationComplete -= OnAnimationComplete;
            }
            if (_closeButton != null)
            {
                _closeButton.enabled = true;
            }
            IsActiveNow = true;
            InvokeOnAppearViewComplete();
            // Back-button handling starts only once the popup has fully appeared. Close, OnDisable
            // and the handler itself remove it again.
            EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
        }

        protected virtual void OnHideAnimationComplete()
        {
            if (_hideAnimator != null)
            {
                _hideAnimator.OnAnimationComplete -= OnHideAnimationComplete;
            }
            // Clearing the cache makes a reused popup read its next ValueObject instead of keeping
            // stale data.
            Data = default(T);
            ViewTransform.gameObject.SetActive(false);

            InvokeOnHideViewComplete(this);
            // Runs after listeners have been notified, putting the popup back at the origin with z
            // set to PositionZ.
            ViewTransform.position = new Vector3(0, 0, PositionZ);
        }

        public override void Close()
        {
            SoundController.Instance.PlayOneShot(_closeSound);
            if (_closeButton != null)
            {
                // The click handler is removed here; the next OnEnable adds it again.
                _closeButton.OnClick -= Close;
            }
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            Hide();

            // Raised after Hide has started; without a hide animator, the hide has already
            // completed by this point.
            InvokeOnCloseView(this);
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

        /// <summary>
        /// Editor-only preview that plays the animation without subscribing to its end, so the
        /// button and active state stay unchanged.
        /// </summary>
        [ContextMenu("Test Appear")]
        public void TestAppear()
        {
            if (_appearAnimator != null)
            {
                _appearAnimator.Play();
            }
        }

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
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
        }
        
        protected virtual void EventControllerOnAndroidBackClick(bool flag)
        {
            // Unsubscribing here and again inside Close is harmless, because removing a handler
            // that is absent from a C# event does nothing.
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            Close();
        }
        #endregion
    }
}
