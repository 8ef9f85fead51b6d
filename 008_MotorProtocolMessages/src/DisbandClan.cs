/*
 * Message with no data fields, identified only by its constant Id and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class DisbandClan : Message
	{	
		public static readonly DisbandClan Default = new DisbandClan ();
		public override int Id { get { return 1551130359; } } 
		public override string Name { get { return "DisbandClan"; } }
	}	
}
