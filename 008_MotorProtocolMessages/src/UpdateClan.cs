/*
 * Message that carries editable clan settings in three protobuf fields: description, entry type
 * and minimum entry level.
 */
using System;
using ProtoBuf;
using Motor.Shared.Enums;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class UpdateClan : Message
	{
		/// <summary>
		/// Field numbers here start again at 1. They are independent of the numbers used in other
		/// message classes.
		/// </summary>
		[ProtoMember(1)]
		public string Description { get; set; }
		[ProtoMember(2)]
		public ClanEntry EntryType { get; set; }
		[ProtoMember(3)]
		public Int32 MinEntryLevel { get; set; }
		
		public static readonly UpdateClan Default = new UpdateClan ();
		public override int Id { get { return 1091269144; } } 
		public override string Name { get { return "UpdateClan"; } }
	}	
}
