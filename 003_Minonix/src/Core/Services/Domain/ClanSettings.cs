/*
 * Holds the editable settings of a clan: title, description, logo, entry type and minimum entry
 * level.
 */
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Core.Services.Domain
{
    public sealed class ClanSettings
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public ClanLogoInfo Logo { get; set; }
        public ClanEntry EntryType { get; set; }
        public int MinEntryLevel { get; set; }
    }
}
