/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is shared.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class EvolveTutorialUnit : Message
	{	
		public static readonly EvolveTutorialUnit Default = new EvolveTutorialUnit ();
		public override int Id { get { return 765591701; } } 
		public override string Name { get { return "EvolveTutorialUnit"; } }
	}	
}
