/*
 * Message with no data fields. Its constant Id and Name identify it, and Default is one shared
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]
	public partial class GiveEnergyForAdView : Message
	{	
		public static readonly GiveEnergyForAdView Default = new GiveEnergyForAdView ();
		public override int Id { get { return 1833714932; } } 
		public override string Name { get { return "GiveEnergyForAdView"; } }
	}	
}
