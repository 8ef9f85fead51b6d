/*
 * Mediator that forwards a mission chosen in FindInMissionView to the view manager, which opens
 * the "StartMissionPopup" view with the mission's id and energy cost. The listener is added in
 * OnRegister and removed in OnRemove, so a removed view leaves no handler attached.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInMission
{
    public sealed class FindInMissionMediator
        : Mediator
    {
        [UsedImplicitly]
        [Inject]
        public FindInMissionView View { get; private set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.MissionSelectedSignal.AddListener(OnMissionSelected);
        }

        public override void OnRemove()
        {
            View.MissionSelectedSignal.RemoveListener(OnMissionSelected);
            base.OnRemove();
        }

        private void OnMissionSelected(Motor.Model.Mission mission)
        {
            // Only the id and energy cost are copied into the popup's value object; the mission
            // object itself is not passed on.
            ViewManager.SetView("StartMissionPopup", new StartMissionVO { MissionId = mission.Id, EnergyCost = mission.EnergyCost });
        }
    }
}
