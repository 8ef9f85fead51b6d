/*
 * Failure message that carries a reason code in protobuf field 1, with a prebuilt shared instance
 * for UserReachedRequestsLimit.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class ConsumeEnergyFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly ConsumeEnergyFail Default = new ConsumeEnergyFail ();
		/// <summary>
		/// The only member has value 0, which is also the default value of this enum type.
		/// </summary>
		public enum FailedReason
		{
			UserReachedRequestsLimit,
		}
		public static readonly ConsumeEnergyFail UserReachedRequestsLimit = new ConsumeEnergyFail () { Reason = FailedReason.UserReachedRequestsLimit };
		public override int Id { get { return 761655828; } } 
		public override string Name { get { return "ConsumeEnergyFail"; } }
	}	
}
