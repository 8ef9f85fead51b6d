/*
 * Message with no data fields. Its constant Id and Name alone identify it, and Default is a single
 * shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class BuyChampionSlot : Message
	{	
		public static readonly BuyChampionSlot Default = new BuyChampionSlot ();
		public override int Id { get { return 867031822; } } 
		public override string Name { get { return "BuyChampionSlot"; } }
	}	
}
