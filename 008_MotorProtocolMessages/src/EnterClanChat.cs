/*
 * Reply contracts for entering a clan chat. The success reply carries a list of ChatMessage
 * entries, and the failure reply carries a reason code; each has its own fixed Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
    [ProtoContract]
    public class EnterClanChatSuccess : Message
    {
        public override int Id
        {
            get { return 1295711386; }
        }

        public override string Name
        {
            get { return "EnterClanChatSuccess"; }
        }

        /// <summary>
        /// Null until assigned, and Default leaves it null, so a reader should allow for an absent
        /// list.
        /// </summary>
        [ProtoMember(1)]
        public System.Collections.Generic.List<ChatMessage> Messages { get; set; }

        public static readonly EnterClanChatSuccess Default = new EnterClanChatSuccess();
    }

    [ProtoContract]
    public class EnterClanChatFail : Message
    {
        public override int Id
        {
            get { return 1693944636; }
        }

        public override string Name
        {
            get { return "EnterClanChatFail"; }
        }

        public enum FailedReason
        {
            AlreadyEntered = 0,
            NotInClan = 1,
        }

        [ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// Reason starts at 0, which is AlreadyEntered. So Default and AlreadyEntered hold the same
        /// value, and a failure read with no reason set reports AlreadyEntered.
        /// </summary>
        public static readonly EnterClanChatFail Default = new EnterClanChatFail();
        public static readonly EnterClanChatFail AlreadyEntered = new EnterClanChatFail { Reason = FailedReason.AlreadyEntered };
        public static readonly EnterClanChatFail NotInClan = new EnterClanChatFail { Reason = FailedReason.NotInClan };
    }
}
