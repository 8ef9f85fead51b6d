/*
 * A button that counts down the time left on an active offer and opens the offer popup when
 * clicked. When the offer's time runs out, the button deactivates itself and drops the offer. Init
 * must be called with an offer before it shows or does anything.
 */
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.SpecialOfferPopup;
using Motor.Protocol.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
    public class SpecialOfferButton : MonoBehaviour
    {
        [SerializeField]
		private Text _timeLeftText;

		private ActiveOffer _activeOffer;
		private System.TimeSpan _timeLeft;

		private tk2dUIItem _uiItem;

		private void Start()
		{
			// Expects a tk2dUIItem on the same object. The handler is removed in OnDestroy.
			_uiItem = GetComponent<tk2dUIItem>();
			_uiItem.OnClick += UiItemOnClick;
		}

		private void OnDestroy()
		{
			if (_uiItem != null)
			{
				_uiItem.OnClick -= UiItemOnClick;
			}
		}

		public void Init(ActiveOffer offer)
		{
			_activeOffer = offer;
		}

		private void UiItemOnClick()
		{
			if (_activeOffer != null)
			{
                global::Minonix.Client.Core.Singleton.MonoSingleton<Services.ViewManager>.Instance.SetView("SpecialOfferPopup", new SpecialOfferPopupVo(_activeOffer));
			}
		}

		private void Update()
		{
			if (_activeOffer == null)
				return;

			// The remaining time is recomputed every frame from the offer.
			_timeLeft = _activeOffer.GetTimeLeft();

			// At zero or less the button hides and forgets the offer, so both Update and clicks do
			// nothing until Init is called again.
			if (_timeLeft.Ticks <= 0)
			{
				gameObject.SetActive(false);
				_activeOffer = null;
				return;
			}

			// Formats by size. Two days and three hours shows "2d 3h", five hours ten minutes
			// shows "5h 10m", and four minutes seven seconds shows "4:07".
			if (_timeLeft.Days > 0)
				_timeLeftText.text = string.Format("{0}d {1}h", _timeLeft.Days, _timeLeft.Hours);
            else if (_timeLeft.Hours > 0)
                _timeLeftText.text = string.Format("{0}h {1}m", _timeLeft.Hours, _timeLeft.Minutes);
			else
			   _timeLeftText.text = string.Format("{0}:{1:D2}", _timeLeft.Minutes, _timeLeft.Seconds);
		}
	}
}
