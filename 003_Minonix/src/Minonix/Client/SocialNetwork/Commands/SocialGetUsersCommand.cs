using System.Collections.Generic;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Looks up the users whose ids the event carries and reports them with ON_GET_USERS.
    /// </summary>
    public class SocialGetUsersCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        public override void Execute()
        {
            Retain();
            Social.GetUsers((List<string>)evt.data, users =>
            {
                dispatcher.Dispatch(SocialEvent.ON_GET_USERS, users);
                Release();
            });
        }
    }
}
