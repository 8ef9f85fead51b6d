/*
 * Failure message that holds one of two reason codes in protobuf field 1, with a prebuilt shared
 * instance for each.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class BuyChampionSlotFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly BuyChampionSlotFail Default = new BuyChampionSlotFail ();
		/// <summary>
		/// NotEnoughGems is 0 and NoSlotsToBuy is 1 by declaration order. Reordering the members
		/// would change the numbers that are encoded.
		/// </summary>
		public enum FailedReason
		{
			NotEnoughGems,
			NoSlotsToBuy,
		}
		public static readonly BuyChampionSlotFail NotEnoughGems = new BuyChampionSlotFail () { Reason = FailedReason.NotEnoughGems };
		public static readonly BuyChampionSlotFail NoSlotsToBuy = new BuyChampionSlotFail () { Reason = FailedReason.NoSlotsToBuy };
		public override int Id { get { return 2085385940; } } 
		public override string Name { get { return "BuyChampionSlotFail"; } }
	}	
}
