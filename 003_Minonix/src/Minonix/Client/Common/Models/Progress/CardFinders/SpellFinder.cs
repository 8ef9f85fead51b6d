/*
 * Fits CardFinder to spell cards, in the same shape as the champion finder. The overrides give
 * four fixed string keys, the spell ids from a MissionReward, and a check for a spell with a given
 * id among GameItems. Being sealed, the class takes no further overrides.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.Progress.CardFinders
{
    public sealed class SpellFinder : CardFinder
    {
        public SpellFinder(ISettings settings, ICampaignSettings campaignSettings, ICampaignProgress campaignProgress)
            : base(settings, campaignSettings, campaignProgress)
        {
        }

        protected override string FindInPvpKey
        {
            get { return "FindSpellInPvpText"; }
        }

        protected override string FindInPvpChestKey
        {
            get { return "FindSpellInPvpChestText"; }
        }

        protected override string FindInQuestKey
        {
            get { return "FindSpellInIslandText"; }
        }

        protected override string FindInMissionKey
        {
            get { return "FindSpellInMissionText"; }
        }

        protected override List<int> GetCards(MissionReward reward)
        {
            return reward.Spells;
        }

        /// <summary>
        /// A null list returns false. Entries that are not SpellGameItem are skipped by the
        /// as-cast, so only spell ids are compared. For example, a UnitGameItem with Id 3 does not
        /// count for id 3.
        /// </summary>
        protected override bool ContainsInGameItems(int id, List<GameItem> items)
        {
            if (items == null)
            {
                return false;
            }

            return items.Exists(g =>
            {
                var spell = g as SpellGameItem;
                return spell != null && spell.Id == id;
            });
        }
    }
}
