/*
 * Turns the rate-us view's RatedSignal into feedback calls. A dismissal without a rating marks
 * feedback as received only when the popup's value object flags the last try. A rating above 3 is
 * sent as feedback; once it is also marked received, the app URL opens if one is set and the view
 * closes. Any failure re-enables OK so the user can try again. A rating of 3 or less opens
 * BadRatingPopup with the rating and the last-try flag, then closes this view.
 */
using strange.extensions.mediation.impl;
using Minonix.Client.Core;
using Minonix.Client.Core.Services;
using Minonix.Client.Gui.Services;
using UnityEngine;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.Popup
{
    public class RateUsPopupMediator : Mediator
    {

        [Inject]
        public RateUsPopupView View { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public IFeedbackProxy FeedbackProxy { get; set; }

        [Inject]
        public IApp App { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.RatedSignal.AddListener(RatedHandler);
        }

        public override void OnRemove()
        {
            View.RatedSignal.RemoveListener(RatedHandler);
            base.OnRemove();
        }

        private void RatedHandler(bool rated, int rating)
        {
            if (!rated)
            {
                // The as-cast gives null for any other value object type, and that case counts as
                // not the last try.
                var vo = View.ValueObject as RateUsPopupVo;
                if(vo != null && vo.LastTry)
                {
                    FeedbackProxy.SetFeedbackReceived(null, null);
                }
                return;
            }
            if (rating > 3)
            {                
                FeedbackProxy.Feedback(
                    rating,
                    null,
                    success =>
                    {
                        FeedbackProxy.SetFeedbackReceived(
                            receivedSuccess =>
                            {
                                // The URL opens only after both server calls succeed, and
                                // View.Close runs even when no URL is set.
                                if (App.Endpoints.AppUrl != null && !string.IsNullOrEmpty(App.Endpoints.AppUrl.OriginalString))
                                {
                                    Application.OpenURL(App.Endpoints.AppUrl.OriginalString);
                                }
                                View.Close();
                            },
                            fail =>
                            {
                                View.SetOkButtonEnabled(true);
                            }
                        );
                    },
                    fail =>
                    {
                        View.SetOkButtonEnabled(true);
                    }
                );
            }
            else
            {
                var vo = View.ValueObject as RateUsPopupVo;
                ViewManager.AddView("BadRatingPopup", new BadRatingPopupVo(rating, vo != null && vo.LastTry));
                View.Close();
            }               
        }
    }
}
