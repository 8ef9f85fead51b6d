/*
 * Failure message whose protobuf field 1 holds one of three reason codes, each with a prebuilt
 * shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class UpdateClanFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly UpdateClanFail Default = new UpdateClanFail ();
		/// <summary>
		/// InvalidDescription is 0, NotInClan is 1 and NoRights is 2 by position. New reasons go at
		/// the end to keep these numbers.
		/// </summary>
		public enum FailedReason
		{
			InvalidDescription,
			NotInClan,
			NoRights,
		}
		/// <summary>
		/// These are shared statics. Readonly fixes only the reference, so changing Reason on one
		/// affects every user.
		/// </summary>
		public static readonly UpdateClanFail InvalidDescription = new UpdateClanFail () { Reason = FailedReason.InvalidDescription };
		public static readonly UpdateClanFail NotInClan = new UpdateClanFail () { Reason = FailedReason.NotInClan };
		public static readonly UpdateClanFail NoRights = new UpdateClanFail () { Reason = FailedReason.NoRights };
		public override int Id { get { return 1048900945; } } 
		public override string Name { get { return "UpdateClanFail"; } }
	}	
}
