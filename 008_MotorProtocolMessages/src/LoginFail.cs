/*
 * Failure reply for Login, where AccessDenied (value 0) is the only reason.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class LoginFail : Message
	{
        public override int Id { get { return 308917574; } }


        public override string Name { get { return "LoginFail"; } }


		public enum FailedReason
		{
			AccessDenied,
		}


		[ProtoMember(1)]
		public FailedReason Reason { get; set; }


		#region Default instance


        /// <summary>
        /// Default and AccessDenied both carry Reason 0 but are separate shared objects.
        /// </summary>
        public static readonly LoginFail Default = new LoginFail();


        public static readonly LoginFail AccessDenied = new LoginFail { Reason = FailedReason.AccessDenied };


        #endregion
    }
}
