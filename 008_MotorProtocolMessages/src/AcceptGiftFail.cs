/*
 * Failure message that carries a reason code in protobuf field 1. It has a prebuilt shared
 * instance for the one reason it defines.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class AcceptGiftFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly AcceptGiftFail Default = new AcceptGiftFail ();
		/// <summary>
		/// Enum members take values from zero in declaration order. New reasons must go at the end
		/// so encoded numbers stay the same.
		/// </summary>
		public enum FailedReason
		{
			GiftSettingsNotFound,
		}
		public static readonly AcceptGiftFail GiftSettingsNotFound = new AcceptGiftFail () { Reason = FailedReason.GiftSettingsNotFound };
		public override int Id { get { return 252265180; } } 
		public override string Name { get { return "AcceptGiftFail"; } }
	}	
}
