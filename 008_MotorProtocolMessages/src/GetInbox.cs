/*
 * Message with no data fields, identified only by its constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class GetInbox : Message
	{	
		public static readonly GetInbox Default = new GetInbox ();
		public override int Id { get { return 723333728; } } 
		public override string Name { get { return "GetInbox"; } }
	}	
}
