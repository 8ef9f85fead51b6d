/*
 * A mediator that links TitleView to the title signals. A request from the view dispatches
 * TitleRequestSignal, and the string that arrives on TitleResponseSignal is passed to the view to
 * display.
 */
using Minonix.Client.Gui.Config;
using strange.extensions.mediation.impl;

#pragma warning disable 0169

namespace Minonix.Client.Gui.Views
{
    public class TitleMediator : Mediator
    {
        [Inject]
        public TitleView View { get; set; }

        [Inject]
        public TitleRequestSignal TitleRequestSignal { get; set; }

        [Inject]
        public TitleResponseSignal TitleResponseSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.Signal.AddListener(ViewTitleRequestHandler);
            TitleResponseSignal.AddListener(TitleResponseHandler);
        }

        /// <summary>
        /// Removes the same two listeners before the base class teardown so no handler outlives the
        /// mediator.
        /// </summary>
        public override void OnRemove()
        {
            View.Signal.RemoveListener(ViewTitleRequestHandler);
            TitleResponseSignal.RemoveListener(TitleResponseHandler);
            base.OnRemove();
        }

        private void ViewTitleRequestHandler()
        {
            TitleRequestSignal.Dispatch();
        }

        private void TitleResponseHandler(string title)
        {
            View.SetTitle(title);
        }
    }
}
