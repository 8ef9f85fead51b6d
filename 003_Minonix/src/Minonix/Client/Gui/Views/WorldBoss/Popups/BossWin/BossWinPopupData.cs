/*
 * Input for the boss win popup: total damage, an optional reward and the damage list. The first
 * damage entry is treated as the best source, and the list is passed on unchanged to the breakdown
 * popup.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin
{
    using System.Collections.Generic;
    using Services;
    using Motor.Protocol.Messages;
    using BossRewardsResult;

    public class BossWinPopupData : IValueObject
    {
        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public UserReward Reward { get; set; }

        public int TotalDamage { get; set; }

        public List<BossRewardsResultDamage> Damages { get; set; }
    }
}
