/*
 * Drives the promo code popup. Each input change resets the view to its ready state and enables
 * confirm only for codes of 6 to 10 characters. Confirm sends the code to DataService, and on
 * success the mailbox count is refreshed before the view is told. In debug mode confirm fails at
 * once with the reason "debug".
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.Popup.EnterPromoCodePopup
{
    public class EnterPromoCodeMediator : Mediator
    {
        private const int MinCharacters = 6;
        private const int MaxCharacters = 10;

        [Inject, UsedImplicitly]
        public EnterPromoCodePopup View { get; [UsedImplicitly] set; }

        [Inject, UsedImplicitly]
        public IDataService DataService { get; [UsedImplicitly] set; }

        [Inject, UsedImplicitly]
        public IMailBoxService MailBoxService { get; [UsedImplicitly] set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.OnConfirmPromoCodeSignal.AddListener(OnConfirmPromoCode);
            View.OnInputChangeSignal.AddListener(OnInputChange);
        }

        private void OnInputChange(string s)
        {
            View.SetReadyViewState();
            // Both bounds are inclusive: "ABC12" (5) stays disabled, "ABC123" (6) and a
            // 10-character code enable confirm, and 11 characters disable it again.
            if (s.Length >= MinCharacters && s.Length <= MaxCharacters)
            {
                View.ConfirmButton.SetEnabled(true);
            }
            else
            {
                View.ConfirmButton.SetEnabled(false);
            }
        }

        private void OnConfirmPromoCode(string promoCode)
		{
			if (View.Data.IsDebug)
			{
				OnFail("debug");
				return;
			}
			DataService.UsePromoCode(promoCode, OnSuccess, OnFail);
		}

		private void OnFail(string failReason)
		{
			View.OnFail(failReason);
		}

		private void OnSuccess()
		{
			// The view reports success only after the mailbox count callback arrives; the count
			// itself is ignored.
			MailBoxService.GetMailBoxCount(b => { View.OnSuccess(); });
		}

		public override void OnRemove()
        {
            View.OnConfirmPromoCodeSignal.RemoveListener(OnConfirmPromoCode);
            View.OnInputChangeSignal.RemoveListener(OnInputChange);
            base.OnRemove();
        }
    }
}
