/*
 * Message that returns a list of ClanRequestSent entries in protobuf field 1. It has a shared
 * Default instance and a constant Id and Name.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GetMyClanRequestsSuccess : Message
	{
		[ProtoMember(1)]
		public List<ClanRequestSent> ClanRequests { get; set; }
		
		public static readonly GetMyClanRequestsSuccess Default = new GetMyClanRequestsSuccess ();
		public override int Id { get { return 537717452; } } 
		public override string Name { get { return "GetMyClanRequestsSuccess"; } }
	}	
}
