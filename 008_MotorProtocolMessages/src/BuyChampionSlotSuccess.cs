/*
 * Message that returns a UserChampionSlot in protobuf field 1. It has a shared Default instance
 * and a constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class BuyChampionSlotSuccess : Message
	{
		[ProtoMember(1)]
		public UserChampionSlot Slot { get; set; }
		
		public static readonly BuyChampionSlotSuccess Default = new BuyChampionSlotSuccess ();
		public override int Id { get { return 1108606571; } } 
		public override string Name { get { return "BuyChampionSlotSuccess"; } }
	}	
}
