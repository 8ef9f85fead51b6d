/*
 * Request and reply contracts for leaving a clan chat. LeaveClanChat and LeaveClanChatSuccess
 * carry no fields, so on the wire they differ only by their fixed Id and Name; LeaveClanChatFail
 * carries a reason code.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
    [ProtoContract]
    public class LeaveClanChat : Message
    {
        public override int Id
        {
            get { return 375166140; }
        }

        public override string Name
        {
            get { return "LeaveClanChat"; }
        }

        /// <summary>
        /// Holds no state, so this one prebuilt instance is equal in content to any other
        /// LeaveClanChat.
        /// </summary>
        public static readonly LeaveClanChat Default = new LeaveClanChat();
    }

    [ProtoContract]
    public class LeaveClanChatSuccess : Message
    {
        public override int Id
        {
            get { return 894569047; }
        }

        public override string Name
        {
            get { return "LeaveClanChatSuccess"; }
        }

        public static readonly LeaveClanChatSuccess Default = new LeaveClanChatSuccess();
    }

    [ProtoContract]
    public class LeaveClanChatFail : Message
    {
        public override int Id
        {
            get { return 119892857; }
        }

        public override string Name
        {
            get { return "LeaveClanChatFail"; }
        }

        public enum FailedReason
        {
            AlreadyLeft = 0,
        }

        [ProtoMember(1)]
        public FailedReason Reason { get; set; }

        /// <summary>
        /// AlreadyLeft is the only reason, and it is 0, the enum's default. So Default and
        /// AlreadyLeft carry identical Reason values.
        /// </summary>
        public static readonly LeaveClanChatFail Default = new LeaveClanChatFail();
        public static readonly LeaveClanChatFail AlreadyLeft = new LeaveClanChatFail { Reason = FailedReason.AlreadyLeft };
    }
}
