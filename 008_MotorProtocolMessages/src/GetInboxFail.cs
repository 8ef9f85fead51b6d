/*
 * Message with no data fields, identified only by its constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class GetInboxFail : Message
	{	
		public static readonly GetInboxFail Default = new GetInboxFail ();
		public override int Id { get { return 1108403217; } } 
		public override string Name { get { return "GetInboxFail"; } }
	}	
}
