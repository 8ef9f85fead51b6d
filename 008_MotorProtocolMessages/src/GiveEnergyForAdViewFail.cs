/*
 * Failure message that carries one of two reason codes in protobuf field 1.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GiveEnergyForAdViewFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly GiveEnergyForAdViewFail Default = new GiveEnergyForAdViewFail ();
		/// <summary>
		/// MaxCountReached is 0 and Undefined is 1. Only MaxCountReached has a prebuilt instance,
		/// so sending Undefined needs a new object with Reason set.
		/// </summary>
		public enum FailedReason
		{
			MaxCountReached,
			Undefined,
		}
		public static readonly GiveEnergyForAdViewFail MaxCountReached = new GiveEnergyForAdViewFail () { Reason = FailedReason.MaxCountReached };
		public override int Id { get { return 532263089; } } 
		public override string Name { get { return "GiveEnergyForAdViewFail"; } }
	}	
}
