/*
 * Failure reply for InitUserProfile with a Reason field under tag 1.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class InitUserProfileFail : Message
	{
        public override int Id { get { return 1195822340; } }


        public override string Name { get { return "InitUserProfileFail"; } }


		/// <summary>
		/// The enum declares no names, so Reason holds a bare integer that is 0 by default.
		/// </summary>
		public enum FailedReason
		{
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        public static readonly InitUserProfileFail Default = new InitUserProfileFail();


        #endregion
    }
}
