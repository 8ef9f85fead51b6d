/*
 * One vote, linked to an ArtifactRequestInfo through RequestId and stamped with a DateTime
 * Timestamp.
 */
namespace Motor.Protocol.Messages
{
    using System;
    using ProtoBuf;
    using Shared;

    [ProtoContract]
    public class ArtifactVoteInfo
    {
        [ProtoMember(1)]
        public ObjectId RequestId { get; set; }

        [ProtoMember(2)]
        public DateTime Timestamp { get; set; }
    }
}
