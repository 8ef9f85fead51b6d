/*
 * Plain clan summary with id, tag, title, description, entry rules, rank, score, logo and member
 * count; it carries no protobuf attributes.
 */
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Motor.Protocol.Statistics
{


	public class ClanInfo
	{


		public ObjectId Id { get; set; }


		public int Tag { get; set; }


		public string Title { get; set; }


		public string Description { get; set; }


		public int MinEntryLevel { get; set; }


		public int Rank { get; set; }


		public int Score { get; set; }


		public ClanLogoInfo Logo { get; set; }


		public ClanEntry EntryType { get; set; }


		public int MembersCount { get; set; }
	}
}
