/*
 * Schedules reminder notifications from the current user state when the command framework runs it.
 * Three reminders are always sent. Daily reward, chest, energy and world boss reminders depend on
 * what the user currently has, and their delays are worked out from user data, boss times and game
 * settings.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Notifications.Messages;
using JetBrains.Annotations;
using Notifications.Messages;
using strange.extensions.command.impl;
using System;

namespace Minonix.Client.Notifications.Commands
{
	public sealed class SendNotificationCommand : Command
	{
		#region Injection

		[Inject, UsedImplicitly] 
		public IApp App { get; private set; }

		[Inject, UsedImplicitly]
		public ISettings Settings { get; private set; }

		#endregion

		public override void Execute()
		{
			NotificationManager.Instance.SendNotification<FirstReturnNotification>();
			NotificationManager.Instance.SendNotification<ThirdDayRemindNotification>();
			NotificationManager.Instance.SendNotification<WeekRemindNotification>();

			if (App.UserInfo.UserDailyReward != null)
			{
				NotificationManager.Instance.SendNotification<DailyRewardNotification>();
			}

			if (App.UserInfo.CurrentChest != null)
			{
				NotificationManager.Instance.SendNotification<ChestRemindNotification>(
					TimeSpan.FromSeconds(App.UserInfo.CurrentChest.TimeToOpen));
			}

			if (App.UserInfo.Energy.Value < App.UserInfo.MaxEnergy.Value)
			{
				// Takes the number of missing energy units minus one, multiplies it by the
				// recharge time, adds 10, and treats the total as seconds. For example, max 10,
				// current 7 and recharge 300 give (10-7-1)*300+10 = 610 s.
				int countMilliseconds = (App.UserInfo.MaxEnergy.Value - App.UserInfo.Energy.Value - 1)
					*Settings.GameSettings.EnergyRechargeTime;
				TimeSpan timeout = TimeSpan.FromSeconds(countMilliseconds + 10);

				NotificationManager.Instance.SendNotification<EnergyRefilledNotification>(timeout);
				// Sends the same energy reminder type again, one day after the first.
				NotificationManager.Instance.SendNotification<DayEnergyRefilledNotification>(timeout.Add(TimeSpan.FromDays(1)));
			}

			if (App.UserInfo.WorldBossOpened && App.WorldBossInfo != null)
			{
				// A positive percentage means the boss is alive, so the defeat time is used.
				// Otherwise the delay counts down to the respawn time.
				if (App.WorldBossInfo.CurrentPercent > 0f)
				{
					NotificationManager.Instance.SendNotification<WorldBossDefeatNotification>(App.WorldBossInfo.ActiveBossInfo.DeathTime - App.CurrentTime);
					SendArmyRefreshNotification();
				}
				else
				{
					NotificationManager.Instance.SendNotification<WorldBossSpawnNotification>(App.WorldBossInfo.RespawnBossTime - App.CurrentTime);
				}
			}
		}

		private void SendArmyRefreshNotification()
		{
			// The army refresh reminder is only scheduled for bosses that stay alive for one day
			// or more.
			if((App.WorldBossInfo.ActiveBossInfo.DeathTime -  App.WorldBossInfo.ActiveBossInfo.SpawnTime).TotalDays < 1d)
			{
				return;
			}

			DateTime timeStamp = App.CurrentTime;
			TimeSpan armyRefreshTimeOffset = App.WorldBossInfo.BossSettings.TroopsRefreshDayOffset;

			DateTime bossAttackDate = App.WorldBossInfo.BossInfo.AttackTimestamp;
			int addDays = 1;
			// An attack at or before the daily offset refreshes on the same day, and a later
			// attack refreshes on the next day. With a 04:00 offset, an attack at 02:00 refreshes
			// at 04:00 that day, and one at 10:00 refreshes at 04:00 the next day.
			if(bossAttackDate.TimeOfDay <= armyRefreshTimeOffset)
			{
				addDays = 0;
			}

			DateTime refreshArmyTime = bossAttackDate.AddDays(addDays).Date.Add(armyRefreshTimeOffset);

			// Refresh times already in the past are skipped, because their delay would be
			// negative.
			if(timeStamp <= refreshArmyTime)
			{
				NotificationManager.Instance.SendNotification<ArmyReadyForFightNotification>(refreshArmyTime - timeStamp);
			}
		}
	}
}
