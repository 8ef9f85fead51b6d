/*
 * Message with no data fields. Its constant Id and Name alone identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class TryViewAdForEnergySuccess : Message
	{	
		public static readonly TryViewAdForEnergySuccess Default = new TryViewAdForEnergySuccess ();
		public override int Id { get { return 1079779591; } } 
		public override string Name { get { return "TryViewAdForEnergySuccess"; } }
	}	
}
