/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class FeedbackSuccess : Message
	{	
		public static readonly FeedbackSuccess Default = new FeedbackSuccess ();
		public override int Id { get { return 888829092; } } 
		public override string Name { get { return "FeedbackSuccess"; } }
	}	
}
