/*
 * Message sent with a ByeReason; four reasons have shared preset instances, and the rest need a
 * new Bye with Reason set.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class Bye : Message
	{
        public override int Id { get { return 1071208635; } }


        public override string Name { get { return "Bye"; } }


		/// <summary>
		/// Values run 0 to 9 in order, so InternalError is 0 and is also the Reason held by
		/// Default.
		/// </summary>
		public enum ByeReason
		{
			InternalError,
			NewSessionOpened,
			UnexpectedMessage,
			ServerMaintenance,
			ServerIsTooBusy,
			GuestLimitReached,
			ServerIsClosed,
			Idle,
			Logout,
			Timeout
		}

		public static readonly Bye Default = new Bye();
		public static readonly Bye InternalError = new Bye { Reason = ByeReason.InternalError };
		public static readonly Bye NewSessionOpened = new Bye { Reason = ByeReason.NewSessionOpened };
		public static readonly Bye UnexpectedMessage = new Bye { Reason = ByeReason.UnexpectedMessage };
		public static readonly Bye ServerMaintenance = new Bye { Reason = ByeReason.ServerMaintenance };


		[ProtoMember(1)]
		public ByeReason Reason { get; set; }
	}
}
