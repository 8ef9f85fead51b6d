/*
 * Builds the data for the defeat reward popup from the user's stored world boss reward and the
 * boss settings, then opens the popup. The shown reward is the first item of the league reward
 * list. The command may also send a statistics event before it adds the view.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Extensions;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward.Domain;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;

namespace Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward.Commands
{
    public sealed class ShowDefeatBossRewardPopupCommand : Command
    {
        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [Inject]
        [UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

        public override void Execute()
        {
            var result = App.UserInfo.WorldBossReward;
            // Looks up the league reward using the stored LeagueId and takes item zero of its
            // Reward list.
            var reward = App.WorldBossInfo.BossSettings.GetLeagueReward(result.LeagueId).Reward[0];
            var data = new DefeatBossData
            {
                Id = result.RewardId,
                Damage = result.TotalDamage,
                LeagueId = result.LeagueId,
                Rank = result.Rank,
                Reward = reward,
                RespawnTime = App.WorldBossInfo.RespawnBossTime,
                ActiveBoss = App.WorldBossInfo.CurrentPercent > 0.0f
            };

            // The statistics event is sent only when the first league reward is a gems item.
            var gemsReward = reward as GemsGameItem;
            if (gemsReward != null)
            {
                SendStatisticEventSignal.Dispatch(StatisticsEventType.WorldBossOpenDefeatReward, gemsReward.Amount);
            }

            // The data object goes to the view through ViewManager; DefeatBossRewardView reads it
            // back from ValueObject.
            ViewManager.AddView("DefeatBossRewardPopup", data);
        }
    }
}
