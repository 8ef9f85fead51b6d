/*
 * Stores the session id from an authentication response for every access status; when the status
 * is NoConcurrentConnection it also force-hides the loading screen and opens the
 * concurrent-connection popup view with null data.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using Minonix.Network;
using Minonix.Network.Responses;
using UnityEngine;
using Indigo.Network.Shared.Types;

namespace Minonix.Client.Network.Handlers
{
    public class UserAuthenticateHandler : BaseHandler<UserAuthenticateResponse>
    {
        protected override void Process(UserAuthenticateResponse message)
        {
            Minonix.Client.Core.App.AuthInfo.SessionId = message.SessionId;
            if (message.UserAccessStatus == UserAccessStatus.NoConcurrentConnection)
            {
                LoadingNew.HideForce();
                ViewManager.Instance.SetView("ConcurrentConnectionPopup", null);
            }
        }
    }
}
