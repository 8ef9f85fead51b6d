/*
 * Carries out the user's choice in the Facebook override popup. Yes deactivates the view,
 * dispatches OverrideFacebookProgressSignal and requests the user and friends. When
 * ON_GET_USER_AND_FRIENDS arrives, it dispatches GetSocialFriendsSignal and closes the view. No
 * passes the popup data to UseAnotherProfileSignal and closes. CancelSignal, raised when the view
 * closes without a choice, dispatches LOGOUT.
 */
using Minonix.Client.Common.Config;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Minonix.Client.SocialNetwork.Data;
using JetBrains.Annotations;
using Motor.Shared;
using Minonix.Core.Logger;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Common;
using Minonix.Client.Gui.Core;

namespace Minonix.Client.Gui.Views.Popup.Facebook
{
    public sealed class FacebookOverridePopupMediator : strange.extensions.mediation.impl.Mediator
    {
        #region Properties
        [Inject, UsedImplicitly]
        public FacebookOverridePopupView View { get; private set; }

        [Inject, UsedImplicitly]
        public OverrideFacebookProgressSignal OverrideFacebookProgressSignal { get; private set; }
        [Inject, UsedImplicitly]
        public UseAnotherProfileSignal UseAnotherProfileSignal { get; private set; }
        [Inject, UsedImplicitly]
        public GetSocialFriendsSignal GetSocialFriendsSignal { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER), UsedImplicitly]
        public IEventDispatcher Dispatcher { get; private set; }

        #endregion

        #region Common Methods

        public override void OnRegister()
        {
            base.OnRegister();

            View.YesSignal.AddListener(OnConnect);
            View.NoSignal.AddListener(OnLoad);
            View.CancelSignal.AddListener(OnCancel);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.YesSignal.RemoveListener(OnConnect);
            View.NoSignal.RemoveListener(OnLoad);
        }

        #endregion

        #region Methods
        
        private void OnConnect()
        {
            // Locks the buttons first, so no second choice can be made while the override is in
            // progress.
            View.Deactivate();
            OverrideFacebookProgressSignal.Dispatch();

            // The listener is added before the request is dispatched, so a reply sent during
            // Dispatch is not missed.
            Dispatcher.AddListener(SocialEvent.ON_GET_USER_AND_FRIENDS, OnGetUserAndFriendsSucsess);
            Dispatcher.Dispatch(SocialEvent.GET_USER_AND_FRIENDS);
        }

        private void OnGetUserAndFriendsSucsess()
        {
            // One-shot listener, removed on the first reply.
            Dispatcher.RemoveListener(SocialEvent.ON_GET_USER_AND_FRIENDS, OnGetUserAndFriendsSucsess);
            GetSocialFriendsSignal.Dispatch();
            View.Close();
        }

        private void OnLoad(FacebookOverrideData data)
        {
            UseAnotherProfileSignal.Dispatch(data);
            View.Close();
        }

        private void OnCancel()
        {
            // The view raises CancelSignal only when it closes before Yes or No, because both of
            // those set it to null.
            Dispatcher.Dispatch(SocialEvent.LOGOUT);
        }

        #endregion
    }
}
