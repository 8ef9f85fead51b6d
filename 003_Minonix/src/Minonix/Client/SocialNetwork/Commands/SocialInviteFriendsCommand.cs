using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Sends the request carried by the event; REQUEST_SUCCESS carries the recipients' ids joined
    /// with commas.
    /// </summary>
    public class SocialInviteFriendsCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        public override void Execute()
        {
            Retain();
            Social.SendRequest((RequestVo)evt.data,
                               ids => Finish(SocialEvent.REQUEST_SUCCESS, ids),
                               () => Finish(SocialEvent.REQUEST_CANCEL, null),
                               () => Finish(SocialEvent.REQUEST_ERROR, null));
        }

        private void Finish(SocialEvent socialEvent, object data)
        {
            dispatcher.Dispatch(socialEvent, data);
            Release();
        }
    }
}
