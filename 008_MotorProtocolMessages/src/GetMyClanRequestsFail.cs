/*
 * Failure message that carries a reason code in protobuf field 1, with a prebuilt shared instance
 * for AlreadyInClan.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GetMyClanRequestsFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly GetMyClanRequestsFail Default = new GetMyClanRequestsFail ();
		/// <summary>
		/// AlreadyInClan is the only member and takes value 0.
		/// </summary>
		public enum FailedReason
		{
			AlreadyInClan,
		}
		public static readonly GetMyClanRequestsFail AlreadyInClan = new GetMyClanRequestsFail () { Reason = FailedReason.AlreadyInClan };
		public override int Id { get { return 1060357554; } } 
		public override string Name { get { return "GetMyClanRequestsFail"; } }
	}	
}
