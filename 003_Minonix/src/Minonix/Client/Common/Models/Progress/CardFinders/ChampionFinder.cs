/*
 * Fits CardFinder to champion cards. The overrides give the base class four fixed string keys, the
 * champion ids from a MissionReward, and a check for a champion with a given id in a GameItem
 * list. CardFinder decides when these are used, with the objects passed to the constructor.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.Progress.CardFinders
{
    public class ChampionFinder : CardFinder
    {
        public ChampionFinder(ISettings settings, ICampaignSettings campaignSettings, ICampaignProgress campaignProgress)
            : base(settings, campaignSettings, campaignProgress)
        {
        }

        protected override string FindInPvpKey
        {
            get { return "FindChampionInPvpText"; }
        }

        protected override string FindInPvpChestKey
        {
            get { return "FindChampionInPvpChestText"; }
        }

        protected override string FindInQuestKey
        {
            get { return "FindChampionInIslandText"; }
        }

        protected override string FindInMissionKey
        {
            get { return "FindChampionInMissionText"; }
        }

        protected override List<int> GetCards(MissionReward reward)
        {
            return reward.Champions;
        }

        /// <summary>
        /// A null list counts as not holding the id. Only ChampionGameItem entries are compared, so
        /// another item type with the same Id never matches, e.g. a SpellGameItem with Id 5 gives
        /// false for id 5.
        /// </summary>
        protected override bool ContainsInGameItems(int id, List<GameItem> items)
        {
            if (items == null)
            {
                return false;
            }

            return items.Exists(g =>
            {
                var champion = g as ChampionGameItem;
                return champion != null && champion.Id == id;
            });
        }
    }
}
