/*
 * Tracks a player's campaign progress: current missions, completed missions with their stars, the
 * missions, quests and campaigns derived from them as opened, and per-quest special progress.
 * Initialize must run first, because it sets the current list and builds OpenedMissions,
 * OpenedQuests and OpenedCampaigns, which UpdateProgress and GetLastOpenQuestId read without null
 * checks. UpdateProgress then extends those opened sets from new current mission ids, marks new
 * map items in MapInfo and dispatches win statistics. Card lookups go, by card type, to finders
 * that receive this instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common.Models.Progress.CardFinders;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Minonix.Client.Notifications;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Model.Extensions;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Minonix.Client.Common.Models.Progress
{
	public class CampaignProgress : ICampaignProgress
	{
		private readonly SendStatisticEventSignal _sendStatisticEventSignal;

		/// <summary>
		/// The campaign settings.
		/// </summary>
		private readonly ICampaignSettings _campaignSettings;

		/// <summary>
		/// Difficulty quests.
		/// </summary>
		private readonly Dictionary<int, SpecialQuestProgress> _specialQuestsProgress;

		/// <summary>
		/// The completed mission ids.
		/// </summary>
		private readonly Dictionary<int, CompletedMission> _completedMissionIds;

		/// <summary>
		/// Keyed by card type. GetFindElementIns&lt;T&gt; picks the finder for typeof(T), so only
		/// Artifact, Champion, Spell and Unit have one.
		/// </summary>
		private readonly Dictionary<Type, ICardFinder> _cardFinders;

		/// <summary>
		/// Null until Initialize or UpdateProgress assigns it, so CurrentMissionIds throws if it is
		/// read earlier.
		/// </summary>
		private List<int> _currentMissionIds;

		public CampaignProgress(ISettings settings, ICampaignSettings campaignSettings,
			SendStatisticEventSignal sendStatisticEventSignal)
		{
			_campaignSettings = campaignSettings;
			_sendStatisticEventSignal = sendStatisticEventSignal;
			_completedMissionIds = new Dictionary<int, CompletedMission>();
			_specialQuestsProgress = new Dictionary<int, SpecialQuestProgress>();
			_cardFinders = new Dictionary<Type, ICardFinder>
			{
				{ typeof (Artifact), new ArtifactFinder(settings, _campaignSettings, this) },
				{ typeof (Champion), new ChampionFinder(settings, _campaignSettings, this) },
				{ typeof (Spell), new SpellFinder(settings, _campaignSettings, this) },
				{ typeof (Unit), new UnitFinder(settings, _campaignSettings, this) }
			};
		}

		/// <summary>
		/// Gets the completed mission ids.
		/// </summary>
		/// <value>
		/// The completed mission ids.
		/// </value>
		public Dictionary<int, CompletedMission> CompletedMissionIds
		{
			get { return _completedMissionIds; }
		}

		/// <summary>
		/// Gets the opened missions.
		/// </summary>
		/// <value>
		/// The opened missions.
		/// </value>
		public List<int> OpenedMissions { get; private set; }

		/// <summary>
		/// Gets the opened quests.
		/// </summary>
		/// <value>
		/// The opened quests.
		/// </value>
		public List<int> OpenedQuests { get; private set; }

		/// <summary>
		/// Gets the opened campaign ids.
		/// </summary>
		/// <value>
		/// The opened campaign ids.
		/// </value>
		public HashSet<int> OpenedCampaigns { get; private set; }

		/// <summary>
		/// Gets the current mission ids.
		/// </summary>
		/// <value>
		/// The current mission ids.
		/// </value>
		public ReadOnlyCollection<int> CurrentMissionIds
		{
			get { return _currentMissionIds.AsReadOnly(); }
		}

		/// <summary>
		/// Initialize campaign progress model
		/// </summary>
		public void Initialize(List<int> currentMissions, List<CompletedMission> completedMissions, List<SpecialQuest> specialQuestsProgress)
		{
			if (currentMissions == null)
			{
				throw new ArgumentNullException("currentMissions");
			}

			// The caller's list is kept by reference, not copied. It must be set before
			// CalculateOpenedQuestsAndCampaigns, which reads it through CurrentMissionIds.
			_currentMissionIds = currentMissions;

			_completedMissionIds.Clear();

			if (completedMissions != null)
			{
				foreach (var mission in completedMissions)
				{
					_completedMissionIds.Add(mission.Id, mission);
				}
			}

			CalculateOpenedQuestsAndCampaigns();
			CalculateSpecialQuestsProgress(specialQuestsProgress);
		}

		public void UpdateMissionResult(int missioId, MissionStar stars)
		{
			CompletedMission cm;
			// A known mission has its stars overwritten, even with a lower value. An unknown one
			// gets a new entry carrying only the stars. The opened sets are not recalculated here.
			if (_completedMissionIds.TryGetValue(missioId, out cm))
			{
				cm.Stars = stars;
			}
			else
			{
				_completedMissionIds.Add(missioId, new CompletedMission
				{
					Stars = stars
				});
			}

			if (App.Instance.UserInfo.IsCanStartPvp)
			{
				NewsNotification.PvpEnablePublisher.Instance.Save();
			}
		}

		/// <summary>
		/// Обновляет состояние кампании на основании текущих и завершенных мисий.
		/// <param name="currentMissionIds">Текущие квесты</param>
		/// </summary>
		public void UpdateProgress(List<int> currentMissionIds)
		{
			LogService.Log(this, LogType.Data, "Update campaign progress.");
			
			// Null input is stored as an empty list before the early return below, so in that case
			// CurrentMissionIds ends up empty.
			_currentMissionIds = currentMissionIds ?? new List<int>();
			// When the app's battle settings are campaign settings, their mission is logged as
			// completed and is the one the first-win statistic below reports.
			var prevBattleSettings = App.Instance.BattleSettings as CampaignBattleSettings;
			
			if (prevBattleSettings != null)
			{
				LogService.Log(this, LogType.Data, "Completed mission: {0}", prevBattleSettings.CurrentMission.MissionId);
			}

			if (currentMissionIds == null || currentMissionIds.Count == 0)
			{
				LogService.Log(this, LogType.Data, "Current mission id is null or empty.");
				return;
			}
			
			foreach (var currentMissionId in currentMissionIds)
			{
				Mission mission;
				if (!_campaignSettings.Missions.TryGetValue(currentMissionId, out mission))
				{
					LogService.Error(this, LogType.Data, "Mission with id '{0} not found.", currentMissionId);
					continue;
				}

				var quest = _campaignSettings.GetQuestById(mission.QuestId);
				if (quest == null)
				{
					LogService.Error(this, LogType.Data, "Quest with id '{0}' not found.", mission.QuestId);
					continue;
				}

				// A current id that is not yet opened is a newly unlocked mission, and the
				// first-win event carries the index of the previous battle's mission, not the new
				// one. For example, with OpenedMissions {10, 11} and current ids [12], mission 12
				// is opened and WinLevelFirst is sent. A later call with [12] sends WinLevel with
				// the index of mission 12 instead.
				if (!OpenedMissions.Contains(mission.Id))
				{
					if (prevBattleSettings != null)
					{
						var missionIndex = _campaignSettings.GetMissionIndex(prevBattleSettings.CurrentMission.MissionId);
						_sendStatisticEventSignal.Dispatch(StatisticsEventType.WinLevelFirst, missionIndex);
					}

					LogService.Log(this, LogType.Data, "Opening mission with id '{0}'.", mission.Id);
					OpenedMissions.Add(mission.Id);

					// Missions in a final quest are not flagged as new on the map.
					if (!quest.IsFinal())
					{
						MapInfo.NewMissionId = mission.Id;
					}
				}
				else
				{
					_sendStatisticEventSignal.Dispatch(StatisticsEventType.WinLevel,  _campaignSettings.GetMissionIndex(mission.Id));
					LogService.Log(this, LogType.Data, "Mission with id '{0}' already opened.", mission.Id);
				}

				if (!OpenedQuests.Contains(quest.Id))
				{
					LogService.Log(this, LogType.Data, "Opening quest with id '{0}'.", quest.Id);
					OpenedQuests.Add(quest.Id);
					MapInfo.NewIslandId = quest.Id;
				}
				else
				{
					LogService.Log(this, LogType.Data, "Quest with id '{0}' already opened.", quest.Id);
				}

				// OpenedCampaigns is a set, so adding again changes nothing. NewCampaignId,
				// however, is reassigned on every pass and ends up holding the campaign of the
				// last listed mission.
				var campaign = _campaignSettings.GetCampaignByQuestId(quest.Id);
				if (campaign != null)
				{
					LogService.Log(this, LogType.Data, "Opening campaign with id '{0}'.", campaign.Id);
					OpenedCampaigns.Add(campaign.Id);
					MapInfo.NewCampaignId = campaign.Id;
				}
			}
		}

		/// <summary>
		/// Получает последнюю открытую кампанию.
		/// </summary>
		/// <param name="includeComingSoon">Если true - учитывает кампанию с пометкой 'Coming Soon'.</param>
		/// <returns>Последняя открытая кампания.</returns>
		public int GetLastOpenCampaignId(bool includeComingSoon)
		{
			int lastOpenQuestId = this.GetLastOpenQuestId(includeComingSoon);
			return _campaignSettings.GetCampaignByQuestId(lastOpenQuestId).Id;
		}

		/// <summary>
		/// Получает последний открытый остров.
		/// </summary>
		/// <param name="includeComingSoon">If true - учитывает кампанию с пометкой 'Coming Soon'.</param>
		/// <returns>Последний открытый остров.</returns>
		public int GetLastOpenQuestId(bool includeComingSoon)
		{
			// Walks the campaigns from last to first in configured order, then their quests by
			// descending Order, and returns the first opened quest. A final quest is skipped
			// unless includeComingSoon is true, so the search falls back to the next lower quest.
			// Example: opened quests with Order 2 and 3 in the final campaign, where 3 is the
			// last: false returns the Order 2 quest and true returns the Order 3 quest. The method
			// returns -1 when nothing opened is found.
			for (var i = _campaignSettings.CampaignsOrder.Count - 1; i >= 0; i--)
			{
				var campaignId = _campaignSettings.CampaignsOrder[i];
				if (!OpenedCampaigns.Contains(campaignId))
				{
					continue;
				}
				var campaign = _campaignSettings.GetCampaignById(campaignId);
				if (campaign == null)
				{
					LogService.Error(this, LogType.Data, "campaign with id {0} not found", campaignId);
					continue;
				}
				foreach (var quest in campaign.Quests.OrderByDescending(q => q.Order).ToArray())
				{
					if (OpenedQuests.Contains(quest.Id))
					{
						if (includeComingSoon || !quest.IsFinal())
						{
							return quest.Id;
						}
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Gets the current mission for the difficulty.
		/// </summary>
		/// <returns>The current mission for the difficulty.</returns>
		public SpecialQuestProgress GetSpecialQuestProgress(int questId)
		{
			SpecialQuestProgress quest;
			// An unknown quest id gets a default progress object that is stored, so later calls
			// return the same instance until UpdateSpecialQuestProgress or Initialize replaces it.
			if (_specialQuestsProgress.TryGetValue(questId, out quest))
			{
				return quest;
			}

			quest = new SpecialQuestProgress();
			_specialQuestsProgress.Add(questId, quest);
			return quest;
		}


		/// <summary>
		/// Updates the current mission of the difficulty mission.
		/// </summary>
		/// <param name="specialQuests">The special quests progress.</param>
		public void UpdateSpecialQuestProgress(List<SpecialQuest> specialQuests)
		{
			if (specialQuests == null)
			{
				LogService.Log(this, LogType.Data, "Profile speciall quests is null");
				return;
			}
			
			foreach (var progress in specialQuests)
			{
				LogService.Log(this, LogType.Data, "Current mission: " + progress.MissionId);
				// Stays 0 when the quest is neither in its first period nor inside its current
				// date window.
				var currentMission = 0;

				var quest = _campaignSettings.GetQuestById(progress.Id);
				DateTime startDate, endDate;
				// startDate and endDate bound the quest window closest to the current time.
				quest.SpecialParameters.GetClosestQuestDatesFor(App.Instance.CurrentTime, out startDate, out endDate);

				var missionStartDate = progress.Timestamp;
				// While the first period is still running, MissionId 0 means either not started,
				// when Timestamp is DateTime.MinValue, giving 0, or finished, given as the mission
				// count, one past the last index. Otherwise the mission's index is used, which is
				// -1 if the mission is not in the quest.
				if (progress.FirstEndDate > App.Instance.CurrentTime)
				{
					if (progress.MissionId == 0)
					{
						currentMission = missionStartDate == DateTime.MinValue ? 0 : _campaignSettings.GetQuestMissions(progress.Id).Count;
					}
					else
					{
						currentMission = _campaignSettings.GetQuestMissions(progress.Id).FindIndex(mission => mission.Id == progress.MissionId);
					}
				}
				else if (App.Instance.CurrentTime >= startDate && App.Instance.CurrentTime <= endDate)
				{
					if (progress.MissionId == 0)
					{
						currentMission = missionStartDate >= startDate && missionStartDate <= endDate ? _campaignSettings.GetQuestMissions(progress.Id).Count : 0;
					}
					else
					{
						currentMission = _campaignSettings.GetQuestMissions(progress.Id).FindIndex(mission => mission.Id == progress.MissionId);
					}
				}

				var specialQuestProgress = new SpecialQuestProgress
				{
					CurrentMission = currentMission,
					FirstEndDate = progress.FirstEndDate
				};

				// A new object replaces any existing entry, so instances handed out earlier by
				// GetSpecialQuestProgress are not updated.
				_specialQuestsProgress[progress.Id] = specialQuestProgress;
			}
		}

		public List<IFindElementIn> GetFindElementIns<T>(int id)
		{
			ICardFinder cardFinder;
			// Returns null for card types without a finder.
			return _cardFinders.TryGetValue(typeof(T), out cardFinder) ? cardFinder.GetFindElementIns(id) : null;
		}

		private void CalculateOpenedQuestsAndCampaigns()
		{
			// The opened missions are the completed ids, followed by the current ids not already
			// among them.
			var missionIds = _completedMissionIds != null
				? _completedMissionIds.Keys.Union(CurrentMissionIds).Distinct()
				: CurrentMissionIds;
			OpenedMissions = new List<int>(missionIds);

			OpenedQuests = new List<int>();
			OpenedCampaigns = new HashSet<int>();

			foreach (var missionId in OpenedMissions)
			{
				Mission mission;
				if (!_campaignSettings.Missions.TryGetValue(missionId, out mission))
				{
					LogService.Error(this, LogType.Data, "Mission with id '{0}' not found.", missionId);
					continue;
				}

				// Several missions share a quest, so the quest and its campaign are resolved only
				// for the first of them.
				if (OpenedQuests.Contains(mission.QuestId))
				{
					continue;
				}

				var quest = _campaignSettings.GetQuestById(mission.QuestId);
				if (quest == null)
				{
					continue;
				}

				OpenedQuests.Add(quest.Id);

				var campaign = _campaignSettings.GetCampaignByQuestId(quest.Id);
				if (!OpenedCampaigns.Contains(campaign.Id))
				{
					OpenedCampaigns.Add(campaign.Id);
				}
			}
		}

		private void CalculateSpecialQuestsProgress(List<SpecialQuest> specialQuests)
		{
			// Clearing first drops progress for quests missing from the new list. A null list
			// leaves the dictionary empty.
			_specialQuestsProgress.Clear();

			UpdateSpecialQuestProgress(specialQuests);
		}
	}
}
