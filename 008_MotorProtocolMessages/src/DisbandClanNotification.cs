/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is one shared
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class DisbandClanNotification : Message
	{	
		public static readonly DisbandClanNotification Default = new DisbandClanNotification ();
		public override int Id { get { return 987016953; } } 
		public override string Name { get { return "DisbandClanNotification"; } }
	}	
}
