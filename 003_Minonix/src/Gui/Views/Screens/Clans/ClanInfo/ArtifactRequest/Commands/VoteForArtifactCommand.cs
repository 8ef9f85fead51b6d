/*
 * Sends one vote for the injected artifact request to the server. On success it appends an
 * ArtifactVoteInfo with the request id and the current time to App.ClanInfo.ArtifactVotes; on
 * failure it only logs the reason.
 */
using Minonix.Client.Core;
using Minonix.Client.Network;
using Motor.Protocol.Messages;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Motor.Shared;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Commands
{
    public sealed class VoteForArtifactCommand : Command
    {
        [Inject]
        [UsedImplicitly]
        public ObjectId RequestId { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        public override void Execute()
        {
            NetworkManager.Instance.VoteForArtifact(RequestId, OnVoteForArtifactSuccess, OnVoteForArtifactFail);
        }

        private void OnVoteForArtifactSuccess(VoteForClanArtifactSuccess response)
        {
            // The local record is added only after the server confirms the vote.
            App.ClanInfo.ArtifactVotes.Add(new ArtifactVoteInfo { RequestId = RequestId, Timestamp = App.CurrentTime });
            LogService.Log(this, LogType.Clans, "Vote for artifact success {0}", RequestId);
        }

        private void OnVoteForArtifactFail(VoteForClanArtifactFail response)
        {
            LogService.Log(this, LogType.Clans, "Vote for artifact failed {0}: {1}", RequestId, response.Reason);
        }
    }
}
