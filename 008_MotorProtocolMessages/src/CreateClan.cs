/*
 * Message that carries clan settings in five protobuf fields: title, description, logo, entry type
 * and minimum entry level.
 */
using System;
using ProtoBuf;
using Motor.Shared.Enums;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class CreateClan : Message
	{
		/// <summary>
		/// Field numbers, not property names, identify values on the wire. These numbers must match
		/// on both ends.
		/// </summary>
		[ProtoMember(1)]
		public string Title { get; set; }
		[ProtoMember(2)]
		public string Description { get; set; }
		[ProtoMember(3)]
		public ClanLogoInfo Logo { get; set; }
		[ProtoMember(4)]
		public ClanEntry EntryType { get; set; }
		[ProtoMember(5)]
		public Int32 MinEntryLevel { get; set; }
		
		public static readonly CreateClan Default = new CreateClan ();
		public override int Id { get { return 288987607; } } 
		public override string Name { get { return "CreateClan"; } }
	}	
}
