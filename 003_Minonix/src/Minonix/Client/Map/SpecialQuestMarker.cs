/*
 * A map marker for a special quest. Initialize reads the quest's missions and progress, and picks
 * the current mission, or the last one once all are done. It asks IsEnabled for the time window
 * and marks the quest unlocked only if it is enabled and unfinished. Update shows a countdown to
 * the window's end while unlocked, or to its start otherwise. A release after a press opens the
 * start-mission popup with progress and time.
 */
using System;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using JetBrains.Annotations;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Map
{
	public class SpecialQuestMarker : global::Scripts.Common.View
	{
		[UsedImplicitly, Inject]
		public IApp App { get; set; }

		[UsedImplicitly, Inject]
		public ISettings Settings { get; set; }

		[UsedImplicitly, Inject]
		public IViewManager ViewManager { get; set; }

		public Quest Quest { get; set; }

		[UsedImplicitly, SerializeField]
		private tk2dUIItem _uiItem;

		[UsedImplicitly, SerializeField]
		private UnityEngine.UI.Text _timer;

		[UsedImplicitly, SerializeField]
		private GameObject _unlockedAnimation;

		[UsedImplicitly, SerializeField]
		private GameObject _lockedAnimation;

		private bool _isPressed;
		private int _specialProgress;
		private int _specialMissionCount;
		private bool _isUnlocked;
		private bool _isCompleted;
		private Mission _mission;
		private DateTime _startTime;
		private DateTime _endTime;

		public void Initialize()
		{
			var missions = Settings.CampaignSettings.GetQuestMissions(Quest.Id);
			_specialProgress = App.UserInfo.CampaignProgress.GetSpecialQuestProgress(Quest.Id).CurrentMission;
			_isCompleted = _specialProgress > missions.Count - 1;
			// Once finished, CurrentMission equals the mission count, so subtracting one picks the
			// last mission. Example: with 5 missions and progress 5, index 4 is used.
			_mission = missions[_isCompleted ? _specialProgress - 1 : _specialProgress];
			_specialMissionCount = missions.Count;

			var isEnabled = Quest.IsEnabled(App.CurrentTime, out _startTime, out _endTime);
			_isUnlocked = isEnabled && !_isCompleted;
			var battle = App.BattleSettings as CampaignBattleSettings;
			// When a pending special campaign battle is found, its settings are cleared and the
			// popup opens again straight away.
			if (_isUnlocked && battle != null && battle.CurrentMission.IsSpecial)
			{
				App.BattleSettings = null;
				ShowStartMissionPopup();
			}

			_unlockedAnimation.SetActive(_isUnlocked);
			_lockedAnimation.SetActive(!_isUnlocked);
		}
		
		public void OnPointerDown()
		{
			_isPressed = true;
		}

		public void OnPointerUp()
		{
			if (!_isPressed)
			{
				return;
			}
			
		    ShowStartMissionPopup();
		}

		protected override void Awake()
		{
			base.Awake();

			_uiItem.OnDown += OnPointerDown;
			_uiItem.OnRelease += OnPointerUp;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_uiItem.OnDown -= OnPointerDown;
			_uiItem.OnRelease -= OnPointerUp;
		}

		private void ShowStartMissionPopup()
		{
			ViewManager.AddView("StartMissionPopup", new Gui.Views.Popup.PopupVO.StartSpecialMissionVO
			{
				MissionId = _mission.Id,
				EnergyCost = _mission.EnergyCost,
				SpecialProgress = _isCompleted ? 0 : _specialProgress,
				SpectialQuestCount = _specialMissionCount,
				SpectialQuestTime = _isUnlocked ? _endTime : _startTime,
				IsUnlocked = _isUnlocked
			});
		}

		[UsedImplicitly]
		private void Update()
		{
			var ts = _isUnlocked ? _endTime - App.CurrentTime : _startTime - App.CurrentTime;
			// A time already passed is shown as zero, not a negative value.
			if (ts < new TimeSpan())
			{
				ts = new TimeSpan();
			}
			// The largest unit above one is used. Example: 45 minutes 30 seconds shows "45m.
			// 30s.".
			if (ts.TotalDays > 1)
			{
				_timer.text = string.Format("{0}d. {1}h.", ts.Days, ts.Hours);
			}
			else if (ts.TotalHours > 1)
			{
				_timer.text = string.Format("{0}h. {1}m.", ts.Hours, ts.Minutes);
			}
			else if (ts.TotalMinutes > 1)
			{
				_timer.text = string.Format("{0}m. {1}s.", ts.Minutes, ts.Seconds);
			}
			else
			{
				_timer.text = string.Format("{0}s.", ts.Seconds);
			}
		}
	}
}
