/*
 * Plain data for one artifact request row, filled by the mediator from clan info and read by the
 * item view; OnGift changes VotesReceived and VoteAvailable in place.
 */
using System;
using Gui.Views.Elements.Domain;
using Motor.Shared;

namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Domain
{
    public sealed class ArtifactRequestItem
    {
        public ObjectId RequestId { get; set; }
        public ObjectId CharacterId { get; set; }
        public string CharacterName { get; set; }
        public ArtifactData Artifact { get; set; }
        public int VotesReceived { get; set; }
        public bool VoteAvailable { get; set; }
        public bool AlreadyVoted { get; set; }
        public bool CharacterRequest { get; set; }
        public DateTime CreateTime { get; set; }
    }
}
