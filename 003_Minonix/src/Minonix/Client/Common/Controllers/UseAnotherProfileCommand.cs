/*
 * Switches to another stored profile: the injected override data's account id and private key are
 * saved as guest credentials, and then the network session is closed with reason Bye. Saving comes
 * first, so the new credentials are already stored when the session ends.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Views.Popup.Facebook;
using Minonix.Client.Network;
using JetBrains.Annotations;
using Motor.Protocol.Authentication;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public sealed class UseAnotherProfileCommand : Command
    {
        [Inject, UsedImplicitly]
        public IApp App { get; private set; }

        [Inject, UsedImplicitly]
        public FacebookOverrideData FacebookOverrideData { get; private set; }

        public override void Execute()
        {
            App.UserData.SaveGuestData(new GuestAuthenticationData
            {
                AccountId = FacebookOverrideData.AccountId,
                PrivateKey = FacebookOverrideData.PrivateKey
            }, true);

            NetworkManager.Instance.CloseSession(SessionClosed.ReasonClosed.Bye);
        }
    }
}
