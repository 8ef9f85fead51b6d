/*
 * Counts down to a special quest's end time on a map marker and opens the quest's island when
 * tapped. Init must set the quest and end time before Update runs. Each frame, Update formats the
 * remaining time in its two largest units, and it deactivates the marker once time runs out.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets;
using Motor.Model;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using Minonix.Client.Common;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Models;

// ReSharper disable once CheckNamespace
namespace Minonix.Client.Map
{
	public class LastAvailableSpecialQuestMarker : MonoBehaviour
	{
		[SerializeField] 
		private tk2dUIItem _uiItem;
		
		[SerializeField] 
		private Text _timer;
		
		[SerializeField] 
		private MapNavigation _mapNav;

		private DateTime _endTime;

		private Quest _specialQuest;
		
		private bool _isBusy;

		public void Init(
			Quest specialQuest,
			DateTime endTime)
		{
			_specialQuest = specialQuest;
			
			_endTime = endTime;
		}

		[UsedImplicitly]
		private void OnEnable()
		{
			// Subscribing in OnEnable and unsubscribing in OnDisable keeps one click handler
			// attached only while the marker is active.
			_uiItem.OnClick += ClickHandler;
		}

		[UsedImplicitly]
		private void OnDisable()
		{
			_uiItem.OnClick -= ClickHandler;
		}

		[UsedImplicitly]
		private void Update()
		{
			var diff = _endTime - App.Instance.CurrentTime;
			
			if (diff.Ticks <= 0)
			{
				gameObject.SetActive(false);

				return;
			}

			// Units are chosen by the total remaining time: 1.5 hours shows "1h 30m", and 45
			// seconds shows "45s".
			if (diff.TotalDays > 1)
			{
				_timer.text = string.Format("{0}d {1}h", diff.Days, diff.Hours);
			}
			else if(diff.TotalHours > 1)
			{
				_timer.text = string.Format("{0}h {1}m", diff.Hours, diff.Minutes);
			}
			else if (diff.TotalMinutes > 1)
			{
				_timer.text = string.Format("{0}m {1}s", diff.Minutes, diff.Seconds);
			}
			else
			{
				_timer.text = string.Format("{0}s",  diff.Seconds);
			}
		}

		private void ClickHandler()
		{
            // Taps are ignored while a selection is pending. The loading overlay and the flag are
            // cleared only when SelectIsland calls back.
            if(_isBusy)
            {
               return;
            }

			NetworkLoading.Show();

			_isBusy = true;
			
			// Looks up the quest linked through the special parameters, not the special quest
			// itself.
			var quest = App.Instance.Settings.CampaignSettings.GetQuestData(
				_specialQuest.SpecialParameters.QuestId);
			
			_mapNav.SelectIsland(quest, true, () =>
			                     {
				NetworkLoading.Hide();
				_isBusy = false;
			});
		}
	}
}
