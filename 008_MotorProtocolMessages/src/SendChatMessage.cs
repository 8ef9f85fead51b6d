/*
 * Contracts for sending a chat message and its replies. The request names a ChatRoom, an optional
 * recipient and the text body; the success reply has no fields, and the failure reply carries a
 * reason code.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
    [ProtoContract]
    public class SendChatMessage : Message
    {
        public override int Id
        {
            get { return 1183805477; }
        }

        public override string Name
        {
            get { return "SendChatMessage"; }
        }

        [ProtoMember(1)]
        public Shared.Enums.ChatRoom Room { get; set; }
        [ProtoMember(2)]
        public Shared.ObjectId? RecipientId { get; set; }
        [ProtoMember(3)]
        public string Body { get; set; }

        public static readonly SendChatMessage Default = new SendChatMessage();
    }

    [ProtoContract]
    public class SendChatMessageSuccess : Message
    {
        public override int Id
        {
            get { return 1249314155; }
        }

        public override string Name
        {
            get { return "SendChatMessageSuccess"; }
        }

        public static readonly SendChatMessageSuccess Default = new SendChatMessageSuccess();
    }

    [ProtoContract]
    public class SendChatMessageFail : Message
    {
        public override int Id
        {
            get { return 658275415; }
        }

        public override string Name
        {
            get { return "SendChatMessageFail"; }
        }

        public enum FailedReason
        {
            MissedRoom = 0,
            /// <summary>
            /// Takes the value after MissedRoom, so Undefined is 1.
            /// </summary>
            Undefined,
        }

        [ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason starts at 0, so Default reports MissedRoom, the same as the MissedRoom instance
        /// below.
        /// </summary>
        public static readonly SendChatMessageFail Default = new SendChatMessageFail();
        public static readonly SendChatMessageFail MissedRoom = new SendChatMessageFail { Reason = FailedReason.MissedRoom };
    }
}
