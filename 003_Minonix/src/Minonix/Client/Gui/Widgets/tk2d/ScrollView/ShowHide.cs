using System.Collections;
using Scripts.Common;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d.ScrollView {

    /// <summary>
    /// View, which shows it or hides it using only script.
    /// </summary>    
    public class ShowHide : View {

        #region Operation Flags.
        /// <summary>
        /// Flag, which shows view now processing showing now.
        /// </summary>
        private bool _showing;

        /// <summary>
        /// Flag, which shows view now processing hiding now.
        /// </summary>
        private bool _hiding;

        #endregion
        #region Properties
        /// <summary>
        /// Flag, that view is active now.
        /// </summary>
        /// <value>true, if view is active</value>
        public bool IsVisible {
            get {
                // Visibility follows activeSelf, so an object under an inactive parent still
                // counts as visible.
                return gameObject.activeSelf;
            }
            private set {
                gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Flag, that processing now hide.
        /// </summary>
        /// <value>true, if processing now hide</value>
        public bool IsHidding {
            get {
                return this._hiding;
            }
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Method, that shows view.
        /// </summary>
        public void Show() {
            // Don't show, if it is already showing.
            if ((IsVisible && !_hiding) || _showing)
                return;
            // The flag blocks repeat Show calls until the delayed end of the animation clears it.
            _showing = true;           
            IsVisible = true;
            OnBeginShow();
            ShowAnim();
        }

        /// <summary>
        /// Method, that hides view.
        /// </summary>
        public void Hide() {
            // Don't hide, if it is already hidding.
            if (!IsVisible || _hiding)
                return;
            // While hiding, the object stays active until HideDelayed deactivates it.
            _hiding = true;
            OnBeginHide();
            HideAnim();
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Event, that Hide/Show operation was started operates.
        /// </summary>
        protected virtual void OnBeginShow() {
        }

        protected virtual void OnBeginHide() {
        }

        protected virtual void OnEndShow() {
        }

        protected virtual void OnEndHide() {
        }
        #endregion
        #region Animation

        /// <summary>
        /// Mehtod animates showing.
        /// </summary>
        protected virtual void ShowAnim() {
            // Scale starts at zero so the view grows from nothing over half a second.
            transform.localScale = Vector3.zero;
            gameObject.transform.scaleTo(0.5f, Vector3.one);
            DelayedShowing(0.5f);
        }

        /// <summary>
        /// Mehtod animates hiding.
        /// </summary>
        protected virtual void HideAnim() {
            gameObject.transform.scaleTo(0.5f, Vector3.zero);
            DelayedHiding(0.5f);
        }

        protected void DelayedShowing(float delay) {
            // Stopping running coroutines means a Show during a Hide cancels the pending
            // deactivation, and the reverse.
            StopAllCoroutines();
            _hiding = false;
            StartCoroutine(ShowDelayed(delay));
        }

        protected void DelayedHiding(float delay) {
            StopAllCoroutines();
            _showing = false;
            StartCoroutine(HideDelayed(delay));
        }

        private IEnumerator ShowDelayed(float delay) {
            yield return new WaitForSeconds(delay);
            _showing = false;
            OnEndShow();
        }

        private IEnumerator HideDelayed(float delay) {
            yield return new WaitForSeconds(delay);
            _hiding = false;
            IsVisible = false;
            // Scale is restored after hiding so the next activation does not start at zero size.
            gameObject.transform.localScale = Vector3.one;
            OnEndHide();
        }
        #endregion
    }
}
