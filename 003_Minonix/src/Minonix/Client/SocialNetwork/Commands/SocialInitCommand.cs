using Minonix.Client.SocialNetwork.Interfaces;
using strange.extensions.command.impl;

namespace Minonix.Client.SocialNetwork.Commands
{
    /// <summary>
    /// Starts the social SDK with the app id carried by the event.
    /// </summary>
    public class SocialInitCommand : EventCommand
    {
        [Inject]
        public ISocialServiceApi Social { get; set; }

        public override void Execute()
        {
            Social.Init(evt.data as string);
        }
    }
}
