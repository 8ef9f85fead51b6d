/*
 * Protobuf contract for one chat message: its send time, ChatRoom, sender id, optional recipient
 * id and text body.
 */
namespace Motor.Protocol.Messages
{
    using System;
    using ProtoBuf;
    using Shared;
    using Shared.Enums;

    [ProtoContract]
    public class ChatMessage
    {
        [ProtoMember(1)]
        public DateTime Timestamp { get; set; }

        [ProtoMember(2)]
        public ChatRoom Room { get; set; }

        [ProtoMember(3)]
        public ObjectId SenderId { get; set; }

        /// <summary>
        /// Unlike SenderId, this is nullable. protobuf-net writes nothing for null, so the reader
        /// gets null back.
        /// </summary>
        [ProtoMember(4)]
        public ObjectId? RecipientId { get; set; }

        [ProtoMember(5)]
        public string Body { get; set; }
    }
}
