/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class GetMyClanInfo : Message
	{	
		public static readonly GetMyClanInfo Default = new GetMyClanInfo ();
		public override int Id { get { return 793986174; } } 
		public override string Name { get { return "GetMyClanInfo"; } }
	}	
}
