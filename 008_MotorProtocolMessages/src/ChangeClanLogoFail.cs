/*
 * Failure message whose protobuf field 1 holds one of four reason codes, each with a prebuilt
 * shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class ChangeClanLogoFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly ChangeClanLogoFail Default = new ChangeClanLogoFail ();
		/// <summary>
		/// Implicit values are MissedLogo 0, NotEnoughGems 1, NotInClan 2 and NoRights 3. New
		/// members belong at the end so existing numbers keep their meaning.
		/// </summary>
		public enum FailedReason
		{
			MissedLogo,
			NotEnoughGems,
			NotInClan,
			NoRights,
		}
		/// <summary>
		/// These instances are shared statics. Readonly fixes only the reference, so setting Reason
		/// on one changes it for every user.
		/// </summary>
		public static readonly ChangeClanLogoFail MissedLogo = new ChangeClanLogoFail () { Reason = FailedReason.MissedLogo };
		public static readonly ChangeClanLogoFail NotEnoughGems = new ChangeClanLogoFail () { Reason = FailedReason.NotEnoughGems };
		public static readonly ChangeClanLogoFail NotInClan = new ChangeClanLogoFail () { Reason = FailedReason.NotInClan };
		public static readonly ChangeClanLogoFail NoRights = new ChangeClanLogoFail () { Reason = FailedReason.NoRights };
		public override int Id { get { return 505915541; } } 
		public override string Name { get { return "ChangeClanLogoFail"; } }
	}	
}
