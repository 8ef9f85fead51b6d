/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is one shared
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class SetFeedbackReceivedFail : Message
	{	
		public static readonly SetFeedbackReceivedFail Default = new SetFeedbackReceivedFail ();
		public override int Id { get { return 1268657315; } } 
		public override string Name { get { return "SetFeedbackReceivedFail"; } }
	}	
}
