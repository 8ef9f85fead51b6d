/*
 * Message carrying a TimeSpan Timeout under tag 1, written in protobuf-net's TimeSpan encoding,
 * with a constant Id and Name.
 */
using System;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class PendingMaintenance : Message
	{
        public override int Id { get { return 1951651430; } }


        public override string Name { get { return "PendingMaintenance"; } }


        [ProtoMember(1)]
		public TimeSpan Timeout { get; set; }


		#region Default instance


        public static readonly PendingMaintenance Default = new PendingMaintenance();


        #endregion
    }
}
