/*
 * Failure message with a FailedReason in protobuf field 1. This class body declares no reason
 * values or prebuilt instances.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class EvolveTutorialUnitFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly EvolveTutorialUnitFail Default = new EvolveTutorialUnitFail ();
		public override int Id { get { return 771270012; } } 
		public override string Name { get { return "EvolveTutorialUnitFail"; } }
	}	
}
