/*
 * Shows the world boss as either a respawn countdown or a health bar. In Update it refreshes about
 * once per UpdateTime second, counting _updateTime down by frame time. When the respawn time
 * passes it switches to the full health bar; when the boss percent reaches zero or below it goes
 * back to the countdown. The collider is off while waiting for a respawn, and a click opens the
 * boss screen.
 */
using System;
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Core;
using Minonix.Client.Core.Extensions;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Scene.Context;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.WorldBoss
{
	public class WorldBossButton : tk2dUIItem
	{
		#region Consts

		private const float UpdateTime = 1;

		/// <summary>
		/// Seconds added to the reported respawn time before the countdown ends.
		/// </summary>
		private const double RespawnDiff = 2;

		#endregion

		#region Inspector variables

		[SerializeField]
		[UsedImplicitly]
		private BoxCollider _boxCollider;
		[SerializeField]
		[UsedImplicitly]
		private ProgressBarWithCounter _progressBar;
		[SerializeField]
		[UsedImplicitly]
		private GameObject _timerContent;
		[SerializeField]
		[UsedImplicitly]
		private Text _timerText;

		#endregion

		#region Non-inspector variables

		private DateTime _respawnTime;
		private bool _bossSpawned;
		private WorldBossEventInfo _bossInfo;
		private float _updateTime;
		private bool _isCanPlay;

		#endregion

		public void Awake()
		{
			_timerText.text = string.Empty;
			// Anonymous handler attached once per Awake; it cannot be detached by reference.
			OnClick += () => new OpenBossScreenHandler().Run();
		}

		public void Init(bool canPlay, WorldBossEventInfo bossInfo)
		{
			_isCanPlay = canPlay;
			_updateTime = UpdateTime;
			_bossInfo = bossInfo;
			// A player who cannot play gets the whole button deactivated, so Update does not run
			// at all.
			gameObject.SetActive(_isCanPlay);
			_boxCollider.enabled = _isCanPlay;
			if (_isCanPlay)
			{
				// CurrentPercent is treated as a 0..1 fraction: 0.423 shows a count of 43 (ceil of
				// 42.3).
				if (_bossInfo.CurrentPercent <= 0)
				{
					InitRespawn();
				}
				else
				{
					InitProgressBar(_bossInfo.CurrentPercent);
				}
			}
		}

		internal void InitProgressBar(float value)
		{
			_bossSpawned = true;
			_timerContent.SetActive(false);
			_progressBar.gameObject.SetActive(true);

			//Reset
			_progressBar.SetCount(Mathf.CeilToInt(value * 100));
			_progressBar.SetValue(value);
		}

		private void InitRespawn()
		{
			_respawnTime = _bossInfo.RespawnBossTime;
			_respawnTime = _respawnTime.AddSeconds(RespawnDiff);
			_boxCollider.enabled = false;
			_timerContent.SetActive(true);
			_progressBar.gameObject.SetActive(false);
			_bossSpawned = false;
		}

		[UsedImplicitly]
		// ReSharper disable once UnusedMember.Local
		private void Update()
		{
			if(!_isCanPlay)
				return;

			if (!_bossSpawned)
			{
				UpdateBossSpawnTimer();
			}
			else
			{
				UpdateBossLife();
			}
		}

		private void UpdateBossSpawnTimer()
		{
			// The first refresh comes one UpdateTime after Init, not immediately.
			if (_updateTime > 0)
			{
				_updateTime -= Time.deltaTime;
			}
			else
			{
				_updateTime = UpdateTime;

				var currentTime = App.Instance.CurrentTime;
				var diff = _respawnTime - currentTime;

				if (diff.TotalSeconds > 0)
				{
					_timerText.text = diff.GetFormatedTime();
				}
				else
				{
					_bossSpawned = true;
					_boxCollider.enabled = true;
					// Shows a full bar until the next poll reads the boss's real percent.
					InitProgressBar(1);
				}
			}
		}

		private void UpdateBossLife()
		{
			if (_updateTime > 0)
			{
				_updateTime -= Time.deltaTime;
			}
			else
			{
				_updateTime = UpdateTime;
				_progressBar.SetCount(Mathf.CeilToInt(_bossInfo.CurrentPercent * 100));
				_progressBar.SetValue(_bossInfo.CurrentPercent);
				// Checked after drawing, so the bar shows 0 before switching to the countdown.
				if (_bossInfo.CurrentPercent <= 0)
				{
					InitRespawn();
				}
			}
		}
	}
}
