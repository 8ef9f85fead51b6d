/*
 * A star-rating popup that reports its outcome through RatedSignal as (rated, rating). Each enable
 * resets the rating to 0 and keeps OK disabled until the rating control changes. Pressing OK
 * dispatches (true, Rating) and disables the button again, leaving the mediator to close the view
 * or re-enable OK. Closing without having pressed OK dispatches (false, Rating), so a dismissal is
 * reported too. When the value object is marked IsDebug, no signal is sent and both OK and close
 * simply close.
 */
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets.tk2d;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup
{
    public class RateUsPopupView : BasePopup 
	{
        [SerializeField]
        private RatingControl _ratingControl;

        [SerializeField]
        private DisableableButton _okButton;

        [SerializeField]
        private Animator _starsAnimator;

	    /// <summary>
	    /// True once OK has dispatched a rating; Close checks it so that a rated popup does not
	    /// also report a dismissal.
	    /// </summary>
	    private bool _rated;

        public int Rating { get; private set; }

        internal readonly Signal<bool, int> RatedSignal = new Signal<bool, int>();

        protected override void OnEnable()
        {
            base.OnEnable();
            _rated = false;

            Rating = 0;
            _ratingControl.Value = 0;
            _ratingControl.ValueChanged += RatingChanged;

            SetOkButtonEnabled(false);
            _okButton.UiItem.OnClick += RateButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _ratingControl.ValueChanged -= RatingChanged;
            _okButton.UiItem.OnClick -= RateButtonClickHandler;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _ratingControl.ValueChanged -= RatingChanged;
            _okButton.UiItem.OnClick -= RateButtonClickHandler;
        }

        public void SetOkButtonEnabled(bool isEnabled)
        {
            _okButton.SetEnabled(isEnabled);
        }

        public override void Close()
        {
            if (ValueObject.IsDebug)
            {
                base.Close();
                return;
            }

            if (!_rated)
            {
                RatedSignal.Dispatch(false, Rating);
            }

            base.Close();
        }

        private void RatingChanged()
        {
            // zero is read before Rating is updated. The animator therefore plays ResetState only
            // on the first change after a reset, and later changes play Rating with the new value.
            bool zero = Rating == 0;

            SetOkButtonEnabled(true);
            Rating = _ratingControl.Value;
            _starsAnimator.SetInteger("Rating", Rating);
            _starsAnimator.Play(zero ? "ResetState" : "Rating");
        }

        private void RateButtonClickHandler()
        {
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            _rated = true;
            RatedSignal.Dispatch(true, Rating);
            SetOkButtonEnabled(false);
        }        
	}
}
