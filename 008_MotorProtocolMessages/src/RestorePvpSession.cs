/*
 * Fieldless request message with a constant Id and Name and a shared Default instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class RestorePvpSession : Message
	{
        public override int Id { get { return 528787728; } }


        public override string Name { get { return "RestorePvpSession"; } }


		#region Default instance


        public static readonly RestorePvpSession Default = new RestorePvpSession();


        #endregion
    }
}
