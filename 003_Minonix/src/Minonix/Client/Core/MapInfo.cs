/*
 * Holds mission, island, campaign and quest ids in static settable properties with no checks.
 */
namespace Minonix.Client.Core
{
    public static class MapInfo
    {
        public static int NewMissionId { get; set; }
        public static int NewIslandId { get; set; }
        public static int NewCampaignId { get; set; }
        public static int CurrentIslandId { get; set; }
        public static int CurrentQuestId { get; set; }
    }
}
