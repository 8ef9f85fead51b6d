/*
 * Failure message that carries a reason code in protobuf field 1, with a prebuilt shared instance
 * for NoRecipients.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class SendGiftFail : Message
	{
		[ProtoMember(1)]
		public FailedReason Reason { get; set; }
		
		public static readonly SendGiftFail Default = new SendGiftFail ();
		/// <summary>
		/// NoRecipients is the only member and takes value 0.
		/// </summary>
		public enum FailedReason
		{
			NoRecipients,
		}
		public static readonly SendGiftFail NoRecipients = new SendGiftFail () { Reason = FailedReason.NoRecipients };
		public override int Id { get { return 1663817740; } } 
		public override string Name { get { return "SendGiftFail"; } }
	}	
}
