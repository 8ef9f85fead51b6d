/*
 * Empty acknowledgement for ReadMessage with a constant Id and Name and one shared Default
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class ReadMessageSuccess : Message
	{
        public override int Id { get { return 854205288; } }


        public override string Name { get { return "ReadMessageSuccess"; } }


		#region Default instance


        public static readonly ReadMessageSuccess Default = new ReadMessageSuccess();


        #endregion
    }
}
