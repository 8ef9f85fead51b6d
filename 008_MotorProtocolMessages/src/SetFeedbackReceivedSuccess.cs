/*
 * Message with no data fields. Its constant Id and Name alone identify it, and Default is one
 * shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class SetFeedbackReceivedSuccess : Message
	{	
		public static readonly SetFeedbackReceivedSuccess Default = new SetFeedbackReceivedSuccess ();
		public override int Id { get { return 45363155; } } 
		public override string Name { get { return "SetFeedbackReceivedSuccess"; } }
	}	
}
