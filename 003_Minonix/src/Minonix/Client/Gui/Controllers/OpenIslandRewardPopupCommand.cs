/*
 * Opens the IslandRewardPopup view with data built from the campaign settings of the current quest
 * and from the user's stored quest reward.
 */
using Minonix.Client.Core;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.IslandReward;
using Minonix.Client.Gui.Views.Screens.Models;

namespace Minonix.Client.Gui.Controllers
{
    public sealed class OpenIslandRewardPopupCommand : Command
    {
        [UsedImplicitly] [Inject] public IViewManager ViewManager { get; private set; }
        [UsedImplicitly] [Inject] public IApp App { get; private set; }
        [UsedImplicitly] [Inject] public ISettings Settings { get; private set; }

        public override void Execute()
        {
            QuestData questData = Settings.CampaignSettings.GetQuestData(MapInfo.CurrentQuestId);
            // Completed is true whenever the user has any quest reward recorded. Only the first of
            // the quest's rewards is passed, so the quest needs at least one.
            ViewManager.AddView("IslandRewardPopup", new IslandRewardData
            {
                Completed = App.UserInfo.QuestReward != null,
                MissionCount = questData.Missions.Count,
                MissionCompletedCount = questData.LastOpenMissionIndex,
                Reward = questData.Quest.Rewards[0]
            });
        }
    }
}
