/*
 * Computes countdowns until daily refresh points for champion special missions, clan boss troops,
 * world boss troops and clan boss respawn. Each method takes a last-event time and a day offset
 * from App.Instance. It finds the first moment after that event whose time of day equals the
 * offset, and returns the time left from the current app time, or zero once that moment has
 * passed.
 */
using System;
using Common.Models.Clans;
using Minonix.Client.Core;

namespace Minonix.Client.Common.Models
{
	public static class GameChampionExtensions
	{
		public static TimeSpan GetSpecialMissionCooldown(this GameChampion gameChampion)
		{
			var now = App.Instance.CurrentTime;
            TimeSpan dayOffset = App.Instance.Settings.GameSettings.ChampionSpecialMissionDayOffset;

            DateTime lastCompleteDateTime = gameChampion.UserChampion.SpecialMissionTimeStamp;

            // For example, with an offset of 04:00, an event at 10:00 refreshes at 04:00 the next
            // day and an event at 03:00 refreshes at 04:00 the same day. An event at exactly 04:00
            // also counts as the same day, so the wait is already zero.
            int addDay = 1;

            if (lastCompleteDateTime.TimeOfDay <= dayOffset)
            {
                addDay = 0;
            }

            DateTime nextRefreshTime = lastCompleteDateTime.AddDays(addDay).Date.Add(dayOffset);

            // The comparison is strict, but at exactly the refresh time the subtraction below also
            // yields zero.
            if (now > nextRefreshTime)
                return TimeSpan.Zero;

            return (nextRefreshTime - now);
		}

        public static TimeSpan GetClanBossMissionCooldown(this GameChampion gameChampion)
        {


            // Champions not in the clan's used list have no cooldown. Used champions all wait on
            // the last boss attack time from the boss settings, not on a per-champion timestamp.
            if (App.Instance.ClanModel.BossUsedChampions.Contains(gameChampion.BaseId))
            {
                var now = App.Instance.CurrentTime;
                TimeSpan dayOffset = App.Instance.WorldBossInfo.BossSettings.TroopsRefreshDayOffset;

                DateTime lastCompleteDateTime = App.Instance.WorldBossInfo.BossSettings.LastBossAttackTime;

                int addDay = 1;

                if (lastCompleteDateTime.TimeOfDay <= dayOffset)
                {
                    addDay = 0;
                }

                DateTime nextRefreshTime = lastCompleteDateTime.AddDays(addDay).Date.Add(dayOffset);

                if (now > nextRefreshTime)
                    return TimeSpan.Zero;

                return (nextRefreshTime - now);
            }

            return TimeSpan.Zero;

        }

		public static TimeSpan GetWorldBossRefreshTime(this GameChampion gameChampion)
		{
			var now = App.Instance.CurrentTime;
            TimeSpan dayOffset = App.Instance.WorldBossInfo.BossSettings.TroopsRefreshDayOffset;

            // Counts from the player's own attack timestamp in the boss info rather than the
            // settings' last attack time.
            DateTime lastCompleteDateTime = App.Instance.WorldBossInfo.BossInfo.AttackTimestamp;

            int addDay = 1;

            if (lastCompleteDateTime.TimeOfDay <= dayOffset)
            {
                addDay = 0;
            }

            DateTime nextRefreshTime = lastCompleteDateTime.AddDays(addDay).Date.Add(dayOffset);

            if (now > nextRefreshTime)
                return TimeSpan.Zero;

            return (nextRefreshTime - now);
		}


        /// <summary>
        /// Extends the clan boss model rather than a champion and counts from its kill time, still
        /// using the world boss troop offset.
        /// </summary>
        public static TimeSpan GetClanBossRefreshTime(this global::Common.Models.Clans.ClanBossModel clanBossModel)
        {
            var now = App.Instance.CurrentTime;
            TimeSpan dayOffset = App.Instance.WorldBossInfo.BossSettings.TroopsRefreshDayOffset;

            DateTime lastCompleteDateTime = clanBossModel.KilledTime;

            int addDay = 1;

            if (lastCompleteDateTime.TimeOfDay <= dayOffset)
            {
                addDay = 0;
            }

            DateTime nextRefreshTime = lastCompleteDateTime.AddDays(addDay).Date.Add(dayOffset);

            if (now > nextRefreshTime)
                return TimeSpan.Zero;

            return (nextRefreshTime - now);
        }

	}
}
