/*
 * Countdown shown while army selection is locked. Init computes the unlock moment from
 * App.Instance.CurrentTime, and Update redraws the remaining time each frame. When the time
 * reaches zero, the view hides itself and raises Unlocked once.
 */
using System;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public class RefreshTimerView : View
	{
		[SerializeField, UsedImplicitly]
		private tk2dSlicedSprite _progressBarSprite;

		[SerializeField, UsedImplicitly]
		private Text _timerText;

		public event Action Unlocked;

		private DateTime _unlockTime;
		private float _progressBarSpriteMaxDimension = float.NaN;
		private bool _isUnlocked = true;

		public void Init(TimeSpan cooldown)
		{
			if (cooldown > TimeSpan.FromHours(24))
			{
				LogService.Warning(this, LogType.Data, "cooldown > 24h");
			}

			// A zero or negative cooldown means the army is already unlocked, so the view is
			// hidden and Update does nothing.
			_isUnlocked = cooldown <= TimeSpan.Zero;
			if (_isUnlocked)
			{
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(true);
				_unlockTime = App.Instance.CurrentTime + cooldown;
			}
		}

		[UsedImplicitly]
		private void Update()
		{
			if (_isUnlocked)
				return;
			
			var timeleft = _unlockTime - App.Instance.CurrentTime;

			if (timeleft.Ticks <= 0)
			{
				_isUnlocked = true;
				gameObject.SetActive(false);

				if (Unlocked != null)
					Unlocked();

				return;
			}

			// Above one hour the label shows hours:minutes, otherwise minutes:seconds; 1h30m gives
			// "01:30" and 45m10s gives "45:10". Hours is the hour component, not the total hours.
			_timerText.text = timeleft.TotalHours > 1
				? string.Format("{0:D2}:{1:D2}", timeleft.Hours, timeleft.Minutes)
				: string.Format("{0:D2}:{1:D2}", timeleft.Minutes, timeleft.Seconds);
		}
	}
}
