/*
 * Sends the comment from the bad-rating popup to IFeedbackProxy. Both confirmed sends and plain
 * closes report the rating, but the comment is included only when the send was confirmed. After a
 * confirmed send succeeds, the popup closes; if the data is marked LastTry, it first records that
 * feedback was received and closes only when that also succeeds. On any failure of a confirmed
 * send, the send button is re-enabled so the player can retry.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Core.Services;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Popup {
    [UsedImplicitly]
    public class BadRatingPopupMediator : Mediator
    {
        [Inject]
        public BadRatingPopupView View { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public IFeedbackProxy FeedbackProxy { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.CommentReceivedSignal.AddListener(CommentReceivedHandler);
        }

        public override void OnRemove()
        {
            View.CommentReceivedSignal.RemoveListener(CommentReceivedHandler);
            base.OnRemove();
        }

        private void CommentReceivedHandler(bool confirmed, int rating, string comment)
        {
            // Unconfirmed reports come from closing without sending: they pass a null comment and
            // ignore the result.
            FeedbackProxy.Feedback(rating, confirmed ? comment : null, success =>
                    {
                        if (confirmed)
                        {
                            var popupIsRemoteVo = View.ValueObject as BadRatingPopupVo;
                            // A missing or differently typed ValueObject is handled like LastTry
                            // false, so the popup just closes.
                            if (popupIsRemoteVo != null && popupIsRemoteVo.LastTry)
                            {
                                FeedbackProxy.SetFeedbackReceived(receivedSuccess =>
                                        {
                                            View.Close();
                                        }, fail =>
                                        {
                                            View.SetSendButtonEnabled(true);
                                        });
                            }
                            else
                            {
                                View.Close();
                            }
                        }
                    }, fail =>
                    {
                        if (confirmed)
                        {
                            View.SetSendButtonEnabled(true);
                        }
                    });
        }
    }
}
