/*
 * Failure message that carries one of six reason codes in protobuf field 1. It keeps one prebuilt
 * shared instance per reason, so a reason can be returned without allocating a new object.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class CreateClanFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly CreateClanFail Default = new CreateClanFail ();
		/// <summary>
		/// Values follow declaration order, from MissedTitle 0 to TitleAlreadyUsed 5. Inserting a
		/// member in the middle would shift every later number.
		/// </summary>
		public enum FailedReason
		{
			MissedTitle,
			MissedLogo,
			InvalidDescription,
			AlreadyInClan,
			NotEnoughMoney,
			TitleAlreadyUsed,
		}
		/// <summary>
		/// These are shared static instances. Readonly fixes only the reference, so assigning
		/// Reason on one alters it everywhere it is used.
		/// </summary>
		public static readonly CreateClanFail MissedTitle = new CreateClanFail () { Reason = FailedReason.MissedTitle };
		public static readonly CreateClanFail MissedLogo = new CreateClanFail () { Reason = FailedReason.MissedLogo };
		public static readonly CreateClanFail InvalidDescription = new CreateClanFail () { Reason = FailedReason.InvalidDescription };
		public static readonly CreateClanFail AlreadyInClan = new CreateClanFail () { Reason = FailedReason.AlreadyInClan };
		public static readonly CreateClanFail NotEnoughMoney = new CreateClanFail () { Reason = FailedReason.NotEnoughMoney };
		public static readonly CreateClanFail TitleAlreadyUsed = new CreateClanFail () { Reason = FailedReason.TitleAlreadyUsed };
		public override int Id { get { return 457501928; } } 
		public override string Name { get { return "CreateClanFail"; } }
	}	
}
