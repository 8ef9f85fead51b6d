/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class DisbandClanSuccess : Message
	{	
		public static readonly DisbandClanSuccess Default = new DisbandClanSuccess ();
		public override int Id { get { return 106853302; } } 
		public override string Name { get { return "DisbandClanSuccess"; } }
	}	
}
