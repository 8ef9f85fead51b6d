/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class GetMyClanRequests : Message
	{	
		public static readonly GetMyClanRequests Default = new GetMyClanRequests ();
		public override int Id { get { return 1575146389; } } 
		public override string Name { get { return "GetMyClanRequests"; } }
	}	
}
