/*
 * Shows why the client was last disconnected, if a reason was stored. With no reason it goes
 * straight to CheckConnection; otherwise it takes the reason, replaces all views with a ByePopup,
 * and waits for the popup's retry button before going to CheckConnection.
 */
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Motor.Protocol.Messages;

namespace Minonix.Client.Authorization.States
{
    public class ShowDisconnectReasonState : Core.StateMachine.State<AuthStateCommand>
    {
        public ShowDisconnectReasonState()
            : base()
        { }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            if (!Core.App.Instance.ByeReason.HasValue)
            {
                StateMachine.Transition(AuthStateCommand.CheckConnection);
                return;
            }

            Bye.ByeReason reason = Core.App.Instance.ByeReason.Value;
            // Clearing the stored reason makes the popup appear once per disconnect, even if this
            // state is entered again.
            Core.App.Instance.ByeReason = null;

            MonoSingleton<ViewManager>.Instance.CloseAllViews(true);
            MonoSingleton<ViewManager>.Instance.SetView("ByePopup", new ByePopupVo(reason));

            var byePopup = MonoSingleton<ViewManager>.Instance.GetView("ByePopup") as ByePopupView;
            if (byePopup == null)
            {
                // When the view is not a ByePopupView, no handler is attached and this state makes
                // no transition of its own.
                return;
            }

            byePopup.RetryButtonClicked += ReconnectButtonClickHandler;
        }

        private void ReconnectButtonClickHandler(ByePopupView byePopup)
        {
            // Unsubscribing first keeps repeated clicks from firing more transitions.
            byePopup.RetryButtonClicked -= ReconnectButtonClickHandler;

            StateMachine.Transition(AuthStateCommand.CheckConnection);
        }
    }
}
