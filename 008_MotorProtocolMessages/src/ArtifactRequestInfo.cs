/*
 * Protobuf contract for an artifact request. It holds the request Id, its creation time, the clan
 * and character ObjectIds, the integer ArtifactId and two vote counts. ArtifactVoteInfo points
 * back to it through RequestId.
 */
namespace Motor.Protocol.Messages
{
    using System;
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    public class ArtifactRequestInfo
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }

        [ProtoMember(2)]
        public DateTime Created { get; set; }

        [ProtoMember(3)]
        public ObjectId ClanId { get; set; }

        [ProtoMember(4)]
        public ObjectId CharacterId { get; set; }

        [ProtoMember(5)]
        public int ArtifactId { get; set; }

        [ProtoMember(6)]
        public int VotesRequired { get; set; }

        [ProtoMember(7)]
        public int VotesReceived { get; set; }
    }
}
