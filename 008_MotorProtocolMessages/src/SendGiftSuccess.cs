/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class SendGiftSuccess : Message
	{	
		public static readonly SendGiftSuccess Default = new SendGiftSuccess ();
		public override int Id { get { return 465457940; } } 
		public override string Name { get { return "SendGiftSuccess"; } }
	}	
}
