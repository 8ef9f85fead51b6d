/*
 * Message that returns a UnitAddedResult in protobuf field 1. It has a shared Default instance and
 * a constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class EvolveTutorialUnitSuccess : Message
	{
		[ProtoMember(1)]
		public UnitAddedResult Unit { get; set; }
		
		public static readonly EvolveTutorialUnitSuccess Default = new EvolveTutorialUnitSuccess ();
		public override int Id { get { return 1841634261; } } 
		public override string Name { get { return "EvolveTutorialUnitSuccess"; } }
	}	
}
