/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is one shared
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class SetFeedbackReceived : Message
	{	
		public static readonly SetFeedbackReceived Default = new SetFeedbackReceived ();
		public override int Id { get { return 128291619; } } 
		public override string Name { get { return "SetFeedbackReceived"; } }
	}	
}
