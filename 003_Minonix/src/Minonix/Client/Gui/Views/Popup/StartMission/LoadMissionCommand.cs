/*
 * Starts a campaign mission on the client. It charges the mission's energy cost unless the run is
 * a tutorial, reports a StartMission statistics event, then loads the "Battle" scene. The injected
 * properties must be filled before Execute runs.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Scene;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class LoadMissionCommand : ILoadMissionCommand
    {
		[UsedImplicitly][Inject]
		public IViewManager ViewManager {get;set;}

        [UsedImplicitly][Inject]
		public IApp App {get;set;}

		[UsedImplicitly][Inject]
		public ISettings Settings {get;set;}

        [UsedImplicitly][Inject]
        public SendStatisticEventSignal SendStatisticEventSignal {get;set;}

        public void Execute(int missionId, bool isTutorial = false)
		{
            if (!isTutorial)
            {
                // The new energy is the current value minus the mission's cost; for example, 30
                // with a cost of 6 becomes 24. Tutorial runs skip this step.
                App.UserInfo.Energy.Change(App.UserInfo.Energy.Value - Settings.CampaignSettings.Missions[missionId].EnergyCost);
            }

            // The statistic carries the mission's index from the campaign settings, not its id.
            SendStatisticEventSignal.Dispatch(StatisticsEventType.StartMission, App.Settings.CampaignSettings.GetMissionIndex(missionId));

            Minonix.Client.Core.Singleton.MonoSingleton<SceneLoader>.Instance.LoadScene("Battle");
		}
    }
}
