/*
 * Derives boss display values from the settings and ActiveBossInfo, which must be set before
 * reading. The parameterless constructor leaves the settings null, which breaks RespawnBossTime.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.BossSettings;

namespace Minonix.Client.Common.Models.GameEvents.WorldBoss
{
	public sealed class WorldBossEventInfo
	{
		private readonly BossSettings _bossSettings;

		public WorldBossEventInfo()
		{

		}

		public WorldBossEventInfo(BossSettings bossSettings)
		{
			_bossSettings = bossSettings;
		}

		#region Properties

        public double OverallDamage
        {
            get { return BossInfo.TotalDamage; }
        }

	    public float CurrentPercent
		{
			get
			{
				DateTime now = App.Instance.CurrentTime;
				DateTime spawnTime = ActiveBossInfo.SpawnTime;
				DateTime deathTime = ActiveBossInfo.DeathTime;

			    // This is the share of the spawn-to-death span still left. For example, spawn
			    // 12:00, death 14:00 and now 12:30 give 1 - 30/120 = 0.75; past the death time the
			    // value goes negative.
			    float percent = 1f - (float)(now.Subtract(spawnTime).TotalMinutes/deathTime.Subtract(spawnTime).TotalMinutes);
				return percent;
			}
		}

		public DateTime RespawnBossTime
		{
			get { return ActiveBossInfo.DeathTime.Add(_bossSettings.RespawnDelay); }
		}

	    public BossSettings BossSettings
		{
			get { return _bossSettings; }
		}

	    public BossInfo BossInfo { get; set; }

	    public ActiveBossInfo ActiveBossInfo { get; set; }

		#endregion
	}
}
