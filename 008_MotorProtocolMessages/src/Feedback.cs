/*
 * Message that carries an Int32 star count in field 1 and a comment string in field 2. The class
 * itself sets no limit on Stars.
 */
using System;
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class Feedback : Message
	{
		[ProtoMember(1)]
		public Int32 Stars { get; set; }
		[ProtoMember(2)]
		public string Comment { get; set; }
		
		public static readonly Feedback Default = new Feedback ();
		public override int Id { get { return 2028433632; } } 
		public override string Name { get { return "Feedback"; } }
	}	
}
