/*
 * Message that returns an Int32 Energy value in protobuf field 1. It has a shared Default instance
 * and a constant Id and Name.
 */
using System;
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class GiveEnergyForAdViewSuccess : Message
	{
		[ProtoMember(1)]
		public Int32 Energy { get; set; }
		
		public static readonly GiveEnergyForAdViewSuccess Default = new GiveEnergyForAdViewSuccess ();
		public override int Id { get { return 1126550316; } } 
		public override string Name { get { return "GiveEnergyForAdViewSuccess"; } }
	}	
}
