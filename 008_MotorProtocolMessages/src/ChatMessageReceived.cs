/*
 * Message carrying one ChatMessage at protobuf field 1, with a fixed Id and Name; Default is a
 * prebuilt instance whose Message stays null.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
    [ProtoContract]
    public class ChatMessageReceived : Message
    {
        public override int Id
        {
            get { return 826714461; }
        }

        public override string Name
        {
            get { return "ChatMessageReceived"; }
        }

        [ProtoMember(1)]
        public ChatMessage Message { get; set; }

        public static readonly ChatMessageReceived Default = new ChatMessageReceived();
    }
}
