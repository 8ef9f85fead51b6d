/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is one shared
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class ConsumeEnergySuccess : Message
	{	
		public static readonly ConsumeEnergySuccess Default = new ConsumeEnergySuccess ();
		public override int Id { get { return 271625508; } } 
		public override string Name { get { return "ConsumeEnergySuccess"; } }
	}	
}
