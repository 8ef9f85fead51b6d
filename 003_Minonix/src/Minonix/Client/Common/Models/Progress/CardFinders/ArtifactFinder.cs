/*
 * Specializes CardFinder for artifacts by supplying the text keys for each place an artifact can
 * be found, reading artifact ids from a mission reward, and matching an id against a list of game
 * items.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.Progress.CardFinders
{
    public sealed class ArtifactFinder : CardFinder
    {
        public ArtifactFinder(ISettings settings, ICampaignSettings campaignSettings, ICampaignProgress campaignProgress)
            : base(settings, campaignSettings, campaignProgress)
        { }

        protected override string FindInPvpKey
        {
            get { return "FindArtifactInPvpText"; }
        }

        protected override string FindInPvpChestKey
        {
            get { return "FindArtifactInPvpChestText"; }
        }

        protected override string FindInQuestKey
        {
            get { return "FindArtifactInIslandText"; }
        }

        protected override string FindInMissionKey
        {
            get { return "FindArtifactInMissionText"; }
        }

        protected override List<int> GetCards(MissionReward reward)
        {
            return reward.Artifacts;
        }

        protected override bool ContainsInGameItems(int id, List<GameItem> items)
        {
            // A null item list counts as no match instead of throwing.
            if (items == null)
                return false;
            return items.Exists(g =>
            {
                // Items of other types fail the cast and are skipped, so only an ArtifactGameItem
                // with an equal Id is a match.
                var artifact = g as ArtifactGameItem;
                return artifact != null && artifact.Id == id;
            });
        }
    }
}
