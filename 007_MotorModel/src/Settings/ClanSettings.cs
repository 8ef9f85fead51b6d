/*
 * Holds clan rules: the unlock mission, title and description length bounds, gem creation cost and
 * member cap. It also sets the join-request lifetime, the wait after a rejection, daily artifact
 * votes and the icon change cost.
 */
using System;

namespace Motor.Model.Settings
{
    public class ClanSettings
    {
        public int OpensAfterMission { get; set; }
        public int TitleMinLength { get; set; }
        public int TitleMaxLength { get; set; }
        public int DescriptionMaxLength { get; set; }
        public int CreationCostInGems { get; set; }
        public int MaxMembersNumber { get; set; }
        public TimeSpan JoinRequestLifetime { get; set; }
        public TimeSpan RetryAfterRejectTimeout { get; set; }
        public int MaxArtifactVotesPerDay { get; set; }
        public int IconChangeCost { get; set; }
    }
}
