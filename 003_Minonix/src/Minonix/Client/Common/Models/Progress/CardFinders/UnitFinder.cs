/*
 * Fits CardFinder to unit cards. Its four string keys use the word Guardian, not Unit. The
 * overrides return the unit ids from a MissionReward and check whether a GameItem list holds a
 * unit with a given id. The constructor only passes its arguments to the base class.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.Progress.CardFinders
{
    public sealed class UnitFinder : CardFinder
    {
        public UnitFinder(ISettings settings, ICampaignSettings campaignSettings, ICampaignProgress campaignProgress)
            : base(settings, campaignSettings, campaignProgress)
        {
        }

        protected override string FindInPvpKey
        {
            get { return "FindGuardianInPvpText"; }
        }

        protected override string FindInPvpChestKey
        {
            get { return "FindGuardianInPvpChestText"; }
        }

        protected override string FindInQuestKey
        {
            get { return "FindGuardianInIslandText"; }
        }

        protected override string FindInMissionKey
        {
            get { return "FindGuardianInMissionText"; }
        }

        protected override List<int> GetCards(MissionReward reward)
        {
            return reward.Units;
        }

        /// <summary>
        /// A null list returns false. Only UnitGameItem entries are compared by Id, so champions or
        /// spells with a matching id are ignored. Exists stops at the first match.
        /// </summary>
        protected override bool ContainsInGameItems(int id, List<GameItem> items)
        {
            if (items == null)
            {
                return false;
            }

            return items.Exists(g =>
            {
                var unit = g as UnitGameItem;
                return unit != null && unit.Id == id;
            });
        }
    }
}
