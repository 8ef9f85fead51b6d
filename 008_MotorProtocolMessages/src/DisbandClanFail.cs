/*
 * Failure message that holds one of two reason codes in protobuf field 1, with a prebuilt shared
 * instance for each.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class DisbandClanFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly DisbandClanFail Default = new DisbandClanFail ();
		/// <summary>
		/// NotInClan is 0 and NoRights is 1 by position. New reasons go after them to keep these
		/// values.
		/// </summary>
		public enum FailedReason
		{
			NotInClan,
			NoRights,
		}
		public static readonly DisbandClanFail NotInClan = new DisbandClanFail () { Reason = FailedReason.NotInClan };
		public static readonly DisbandClanFail NoRights = new DisbandClanFail () { Reason = FailedReason.NoRights };
		public override int Id { get { return 186505255; } } 
		public override string Name { get { return "DisbandClanFail"; } }
	}	
}
