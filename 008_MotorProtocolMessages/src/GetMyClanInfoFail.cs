/*
 * Failure message that carries a reason code in protobuf field 1, with a prebuilt shared instance
 * for NotInClan.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GetMyClanInfoFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly GetMyClanInfoFail Default = new GetMyClanInfoFail ();
		/// <summary>
		/// The single member NotInClan has value 0, which equals the default value of this enum.
		/// </summary>
		public enum FailedReason
		{
			NotInClan,
		}
		public static readonly GetMyClanInfoFail NotInClan = new GetMyClanInfoFail () { Reason = FailedReason.NotInClan };
		public override int Id { get { return 1309898802; } } 
		public override string Name { get { return "GetMyClanInfoFail"; } }
	}	
}
