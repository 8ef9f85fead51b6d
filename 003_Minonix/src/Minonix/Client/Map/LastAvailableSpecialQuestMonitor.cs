/*
 * Chooses which special quest the map marker shows each time this component is enabled. The
 * candidates are special quests whose linked quest the player has opened. They are ranked by
 * campaign position, then by the linked quest's order, then by marker height, each from highest to
 * lowest. The first one enabled at the current time goes to the marker, and the marker's parent is
 * hidden when none qualify.
 */
using System;
using System.Linq;
using Minonix.Client.Core;
using JetBrains.Annotations;
using Motor.Model;
using UnityEngine;
 

// ReSharper disable once CheckNamespace
namespace Minonix.Client.Map
{
	public class LastAvailableSpecialQuestMonitor : MonoBehaviour
	{
		[SerializeField]
		private LastAvailableSpecialQuestMarker _marker;

		private System.Timers.Timer _timer;

		[UsedImplicitly]
		private void OnEnable()
		{
			Init();
		}

		private void Init()
		{
			Quest lastSpecialQuest;

			Quest nextSpecialQuest;

			GetSpecialQuestInfo(out lastSpecialQuest, out nextSpecialQuest);

			InitMarker(lastSpecialQuest);
		}

		private void GetSpecialQuestInfo(out Quest lastAvailableSpecialQuest, out Quest nextAvailableSpecialQuest)
		{
			var settings = App.Instance.Settings.CampaignSettings;

			var progress = App.Instance.UserInfo.CampaignProgress;
			
			// FirstOrDefault yields null when no candidate is enabled now.
			lastAvailableSpecialQuest = settings.Quests.Values
				.Where(quest => quest.IsSpecial && progress.OpenedQuests.Contains(quest.SpecialParameters.QuestId))
				.OrderByDescending(quest => settings.CampaignsOrder.IndexOf(settings.GetCampaignByQuestId(quest.Id).Id))
				.ThenByDescending(quest => settings.GetQuestById(quest.SpecialParameters.QuestId).Order)
				.ThenByDescending(quest => quest.SpecialParameters.MarkerY)
				.FirstOrDefault(quest =>
				{
					DateTime startTime;

					DateTime endTime;

					return quest.IsEnabled(App.Instance.CurrentTime, out startTime, out endTime);
				});
			
			// Also finds the soonest upcoming special quest: one not enabled yet whose start is
			// still in the future, with ties broken by the same three keys.
			nextAvailableSpecialQuest = settings.Quests.Values
				.Where(quest => quest.IsSpecial && progress.OpenedQuests.Contains(quest.SpecialParameters.QuestId))
				.Select(quest =>
				{
					DateTime startTime;

					DateTime endTime;

					var res = quest.IsEnabled(App.Instance.CurrentTime, out startTime, out endTime);

					return new
					{
						Quest = quest,

						Enabled = res,

						StartTime = startTime,

						EndTime = endTime
					};
				})
				.Where(specQuest => !specQuest.Enabled && specQuest.StartTime > App.Instance.CurrentTime)
				.OrderBy(specQuest => specQuest.StartTime)
				.ThenByDescending(specQuest => settings.CampaignsOrder.IndexOf(settings.GetCampaignByQuestId(specQuest.Quest.Id).Id))
				.ThenByDescending(specQuest => settings.GetQuestById(specQuest.Quest.SpecialParameters.QuestId).Order)
				.ThenByDescending(specQuest => specQuest.Quest.SpecialParameters.MarkerY)
				.Select(specQuest => specQuest.Quest)
				.FirstOrDefault();
		}

		private void InitMarker(Quest specialQuest)
		{
			if (specialQuest != null)
			{
				DateTime start;
				
				DateTime end;
				
				// IsEnabled is called again only to get the end time for the countdown.
				specialQuest.IsEnabled(App.Instance.CurrentTime, out start, out end);

				_marker.Init(specialQuest, end);

				// The marker's parent object is toggled, so the whole container appears or
				// disappears.
				_marker.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				_marker.transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
