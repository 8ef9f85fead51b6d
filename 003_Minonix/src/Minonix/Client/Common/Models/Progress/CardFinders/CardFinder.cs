/*
 * Collects every place a card can be obtained, as a list of find-elements for the UI.
 * GetFindElementIns first asks the mission helpers for opened missions grouped per quest. When no
 * opened mission gives the card, it asks instead for the earliest closed quest group. It then
 * appends quest, PvP league and PvP chest sources from the settings. Subclasses decide what counts
 * as the card through GetCards and ContainsInGameItems and supply the localization keys, while the
 * campaign settings and progress passed to the constructor are only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models.Progress.CardFinders
{
    public abstract class CardFinder: ICardFinder
    {
        private readonly ISettings            _settings;
        private readonly ICampaignSettings    _campaignSettings;
        private readonly ICampaignProgress    _campaignProgress;

        /// <summary>
        /// Localization keys stamped on each element, one per kind of source, supplied by the
        /// subclass.
        /// </summary>
        protected abstract string            FindInPvpKey        { get; }
        protected abstract string            FindInPvpChestKey   { get; }
        protected abstract string            FindInQuestKey      { get; }
        protected abstract string            FindInMissionKey    { get; }

        protected CardFinder(
            ISettings            settings, 
            ICampaignSettings    campaignSettings,
            ICampaignProgress    campaignProgress)
        {
            _settings               = settings;
            _campaignSettings       = campaignSettings;
            _campaignProgress       = campaignProgress;
        }


        /// <summary>
        /// Extracts card ids from a mission reward; both mission filters test the card id against
        /// the returned list.
        /// </summary>
        protected abstract List<int> GetCards(MissionReward reward);

        /// <summary>
        /// Tells whether the item list holds the card; used for quest rewards, league rewards and
        /// league progress rewards.
        /// </summary>
        protected abstract bool ContainsInGameItems(int id, List<GameItem> items);

        public List<IFindElementIn> GetFindElementIns(int id)
        {
            var resultList = new List<IFindElementIn>();

            var missions = FindInOpenedMissions(id);
            if (missions != null && missions.Count>0)
            {
                resultList.AddRange(missions.Cast<IFindElementIn>());
            }

            // The closed-mission hint is added only when no opened mission gives the card, so the
            // list never holds both kinds of mission element.
            if (resultList.Count == 0)
            {
                var element = FindInNearestClosedMission(id);
                if (element != null)
                {
                    resultList.Add(element);
                }
            }

            foreach (var pair in _campaignSettings.Quests)
            {
                if (!ContainsInGameItems(id, pair.Value.Rewards))
                {
                    continue;
                }

                // Every quest whose rewards hold the card is listed, and it is marked Locked when
                // its id is not in the opened quests.
                var element = new FindElementInQuest
                {
                    Quest         = pair.Value, 
                    Campaign      = _campaignSettings.QuestsIdToCampaignIdMap[pair.Value.Id],
                    Locked        = !_campaignProgress.OpenedQuests.Contains(pair.Value.Id),
                    LocalizedKey  = FindInQuestKey
                };
                resultList.Add(element);
            }

            foreach (var league in _settings.PvpLeagues)
            {
                if (!ContainsInGameItems(id, league.Reward))
                {
                    continue;
                }

                var element = new FindElementInPvp
                {
                    League       = league,
                    LocalizedKey = FindInPvpKey
                };
                resultList.Add(element);
            }

            // Chest sources give at most one element per league, added for the first progress
            // reward that holds the card; leagues with a null or empty progress reward list are
            // skipped.
            foreach (var league in _settings.PvpLeagues)
            {
                if (league.ProgressRewards == null)
                {
                    continue;
                }
                if (league.ProgressRewards.Count == 0)
                {
                    continue;
                }
                foreach (var progressReward in league.ProgressRewards)
                {
                    if (!ContainsInGameItems(id, progressReward.Reward))
                    {
                        continue;
                    }

                    var element = new FindElementInPvpChest
                    {
                        Id           = league.Id,
                        League       = league,
                        LocalizedKey = FindInPvpChestKey
                    };
                    resultList.Add(element);
                    // Stops at the first match, so a league with several matching chests is listed
                    // once.
                    break;
                }
            }

            return resultList;
        }




        private List<FindElementInMission> FindInOpenedMissions(int id)
        {
            // Groups matching missions by quest, then orders the groups by their campaign's
            // position in CampaignsOrder and after that by quest Order; the missions within a
            // group are sorted by their own Order.
            var missions = _campaignSettings.Missions.Values
                .Where(mission => IsOpenAndContainsCard(mission, id))
                .GroupBy(mission => mission.QuestId, mission => mission)
                .OrderBy(questGroup => _campaignSettings.CampaignsOrder.IndexOf(_campaignSettings.GetCampaignByQuestId(questGroup.Key).Id))
                .ThenBy(questGroup => _campaignSettings.GetQuestById(questGroup.Key).Order)
                .Select(questGroup => new FindElementInMission
                {
                    Campaign     = _campaignSettings.GetCampaignByQuestId(questGroup.Key),
                    Quest        = _campaignSettings.GetQuestById(questGroup.Key),
                    Missions     = questGroup.OrderBy(mission => mission.Order).ToList(),
                    LocalizedKey = FindInMissionKey,
                    Locked       = false
                })
                .ToList();

            return missions;
        }

        /// <summary>
        /// Uses the same grouping and ordering as FindInOpenedMissions, but over missions not yet
        /// opened, and keeps only the first group, so the hint points at the earliest locked quest
        /// in campaign order; returns null when nothing matches.
        /// </summary>
        private FindElementInMission FindInNearestClosedMission(int id)
        {
            var result = _campaignSettings.Missions.Values
                .Where(mission => IsClosedAndContainsCard(mission, id))
                .GroupBy(mission => mission.QuestId, mission => mission)
                .OrderBy(questGroup => _campaignSettings.CampaignsOrder.IndexOf(_campaignSettings.GetCampaignByQuestId(questGroup.Key).Id))
                .ThenBy(questGroup => _campaignSettings.GetQuestById(questGroup.Key).Order)
                .Select(questGroup => new FindElementInMission
                {
                    Campaign     = _campaignSettings.GetCampaignByQuestId(questGroup.Key),
                    Quest        = _campaignSettings.GetQuestById(questGroup.Key),
                    Missions     = questGroup.OrderBy(mission => mission.Order).ToList(),
                    LocalizedKey = FindInMissionKey,
                    Locked       = true
                })
                .FirstOrDefault();

            return result;
        }

        /// <summary>
        /// An opened mission qualifies only if its quest is not special, its campaign is not the
        /// tutorial, and the reward the player would get now holds the card.
        /// </summary>
        private bool IsOpenAndContainsCard(Mission mission, int cardId)
        {
            if (!_campaignProgress.OpenedMissions.Contains(mission.Id))
            {
                return false;
            }

            var quest = _campaignSettings.GetQuestById(mission.QuestId);
            if (quest == null || quest.IsSpecial)
            {
                return false;
            }

            var campaign = _campaignSettings.GetCampaignByQuestId(quest.Id);
            if (campaign.Id == _campaignSettings.TutorialCampaignId)
            {
                return false;
            }

            // A mission in CurrentMissionIds is checked against FirstReward, and any other opened
            // mission against SecondReward.
            var isLastOpen = _campaignProgress.CurrentMissionIds.Contains(mission.Id);
            var reward     = isLastOpen ? mission.FirstReward : mission.SecondReward;
            
            return GetCards(reward).Contains(cardId);
        }

        private bool IsClosedAndContainsCard(Mission mission, int cardId)
        {
            if (_campaignProgress.OpenedMissions.Contains(mission.Id))
            {
                return false;
            }

            var quest = _campaignSettings.GetQuestById(mission.QuestId);
            if (quest == null || quest.IsSpecial)
            {
                return false;
            }

            var campaign = _campaignSettings.GetCampaignByQuestId(quest.Id);
            if (campaign.Id == _campaignSettings.TutorialCampaignId)
            {
                return false;
            }

            // For a closed mission either reward counts.
            return GetCards(mission.FirstReward).Contains(cardId) || GetCards(mission.SecondReward).Contains(cardId);
        }
    }
}
