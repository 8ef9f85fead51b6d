/*
 * Value object handed to IslandRewardView: Completed picks the popup mode, the two mission counts
 * drive the mission icons, and Reward is the item shown and opened in detail.
 */
using Minonix.Client.Gui.Services;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.Popup.IslandReward {
    public sealed class IslandRewardData : IValueObject {
        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public bool Completed { get; set; }

        public int MissionCount { get; set; }

        public int MissionCompletedCount { get; set; }

        public GameItem Reward { get; set; }
    }
}
