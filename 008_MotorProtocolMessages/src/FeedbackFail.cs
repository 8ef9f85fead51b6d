/*
 * Message with no data fields, identified only by its constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class FeedbackFail : Message
	{	
		public static readonly FeedbackFail Default = new FeedbackFail ();
		public override int Id { get { return 133808451; } } 
		public override string Name { get { return "FeedbackFail"; } }
	}	
}
