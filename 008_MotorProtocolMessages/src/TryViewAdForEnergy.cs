/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class TryViewAdForEnergy : Message
	{	
		public static readonly TryViewAdForEnergy Default = new TryViewAdForEnergy ();
		public override int Id { get { return 228075247; } } 
		public override string Name { get { return "TryViewAdForEnergy"; } }
	}	
}
