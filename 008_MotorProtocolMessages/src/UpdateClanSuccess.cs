/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class UpdateClanSuccess : Message
	{	
		public static readonly UpdateClanSuccess Default = new UpdateClanSuccess ();
		public override int Id { get { return 257440594; } } 
		public override string Name { get { return "UpdateClanSuccess"; } }
	}	
}
