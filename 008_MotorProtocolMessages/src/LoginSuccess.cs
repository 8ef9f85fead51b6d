/*
 * Successful reply to Login with the server time, a debug-logging flag, a pending-PvE flag and an
 * optional pending PvP session described by the nested PvpSession.
 */
using System;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class LoginSuccess : Message
	{
        public override int Id { get { return 1048031480; } }


        public override string Name { get { return "LoginSuccess"; } }


		/// <summary>
		/// Holds both player profiles, an area string and an integer seed; its tags are scoped to
		/// this nested contract.
		/// </summary>
		[ProtoContract]
		public class PvpSession
		{
			[ProtoMember(1)]
			public PvpProfile You { get; set; }


			[ProtoMember(2)]
			public PvpProfile Opponent { get; set; }


			[ProtoMember(3)]
			public string Area { get; set; }


			[ProtoMember(4)]
			public int Seed { get; set; }
		}


		[ProtoMember(1)]
		public DateTime ServerTime { get; set; }


		[ProtoMember(2)]
		public bool DebugLogging { get; set; }


		[ProtoMember(3)]
		public bool PendingPve { get; set; }


		/// <summary>
		/// Null unless a sender sets it.
		/// </summary>
		[ProtoMember(4)]
		public PvpSession PendingPvp { get; set; }


		#region Default instance


        public static readonly LoginSuccess Default = new LoginSuccess();


        #endregion
    }
}
