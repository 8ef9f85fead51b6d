/*
 * Failure message that carries one of two reason codes in protobuf field 1.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class TryViewAdForEnergyFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly TryViewAdForEnergyFail Default = new TryViewAdForEnergyFail ();
		/// <summary>
		/// MaxCountReached is 0 and Undefined is 1. Only MaxCountReached has a prebuilt instance,
		/// so Undefined must be set on a new object.
		/// </summary>
		public enum FailedReason
		{
			MaxCountReached,
			Undefined,
		}
		public static readonly TryViewAdForEnergyFail MaxCountReached = new TryViewAdForEnergyFail () { Reason = FailedReason.MaxCountReached };
		public override int Id { get { return 187715090; } } 
		public override string Name { get { return "TryViewAdForEnergyFail"; } }
	}	
}
