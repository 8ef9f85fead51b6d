/*
 * Message with no data fields. Its constant Id and Name alone distinguish it, and Default is one
 * shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class ChangeClanLogoSuccess : Message
	{	
		public static readonly ChangeClanLogoSuccess Default = new ChangeClanLogoSuccess ();
		public override int Id { get { return 1247526853; } } 
		public override string Name { get { return "ChangeClanLogoSuccess"; } }
	}	
}
