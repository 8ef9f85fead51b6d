/*
 * Connects StartMissionPopup to mission data and the start signals. When the view raises OnInit, a
 * clan boss popup only gets a cooldown check. Other missions are disabled, have their id and
 * energy cost cached, and request reward info; on success the result goes back to the view
 * together with the star rating earned so far. When the view reports a play click, the handler
 * chooses between a free tutorial start, a clan boss start, an energy shortfall request and a
 * normal start. Handlers are attached in OnRegister and detached in OnRemove.
 */
using Assets.Scripts.Tutorials;
using Minonix.Client.Common;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using global::Common.Models.Clans;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Scripts.Core.Services;
using strange.extensions.mediation.impl;
using Client = Minonix.Client;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    /// <summary>
    /// Views mediator.
    /// Sets data to view
    /// </summary>
    public class StartMissionPopupMediator : Mediator
    {
        /// <summary>
        /// Last reward info received; it is kept after being handed to the view.
        /// </summary>
        private GetMissionRewardInfoSuccess _reward;
        /// <summary>
        /// Captured in OnPopupInit so that the click handler uses the values of the mission that
        /// was initialized.
        /// </summary>
        private int _missionId;
        private int _missionEnergyCost;

        // To access a view or a service in StrangeIoC it is necessary to mark the property by the following attributes:
        // [UsedImplicitly] - marks property as used
        // [Inject] - provides injection

        [UsedImplicitly, Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly, Inject]
        public IMissionProxy DataService { get; set; }

        [UsedImplicitly, Inject]
        public Client.Core.IApp App { get; set; }

        [UsedImplicitly, Inject]
        public StartMissionPopup View { get; set; }

        [UsedImplicitly, Inject]
        public StartMissionSignal StartMissionSignal { get; set; }

        [UsedImplicitly, Inject]
        public StartClanBossMissionSignal StartClanBossMissionSignal { get; set; }

        [Inject, UsedImplicitly]
        public NoEnergySignal NotEnoughEnergySignal { get; private set; }

        private bool IsFreeTutorialMission
        {
            get
            {
                // True while the replay-mission tutorial is not yet complete and the user is
                // allowed to start it; such starts skip both the clan boss branch and the energy
                // check.
                return !App.UserInfo.IsTutorialComplete(TutorialGroup.ReplayMission) 
                       && App.UserInfo.IsCanStartReplayTutorial;
            }
        }

        /// <summary>
        /// Handles mediator registration into view.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            View.OnInit += OnPopupInit;
            View.PlayButtonClickedEvent += OnStartMissionHandler;
        }

        /// <summary>
        /// Handles mediator removal from view.
        /// </summary>
        public override void OnRemove()
        {
            View.OnInit -= OnPopupInit;
            View.PlayButtonClickedEvent -= OnStartMissionHandler;
            base.OnRemove();
        }

        private void OnPopupInit()
        {
            if (View.CurrentData is StartClanRaidBossVo)
            {
                View.ApplySelectedChampionCooldown();
                return;
            }

            // The view stays disabled until its reward content reports assets loaded, and then its
            // own callback enables it again.
            View.IsDisable = true;
            _missionId = View.MissionId;
            _missionEnergyCost = View.EnergyCost;
            DataService.GetMissionRewardInfo(View.MissionId, OnGetMissionRewardInfoSuccess, OnGetMissionRewardInfoFailed);
        }

        private void OnGetMissionRewardInfoSuccess(GetMissionRewardInfoSuccess succeed)
        {
            _reward = succeed;
            var missionStar = Motor.Shared.Enums.MissionStar.None;
            // Missions that have not been completed keep MissionStar.None.
            if (App.UserInfo.CampaignProgress.CompletedMissionIds.ContainsKey(View.MissionId))
            {
                missionStar = App.UserInfo.CampaignProgress.CompletedMissionIds[View.MissionId].Stars;
            }
            View.SetMissionRewardInfo(_reward, missionStar);
        }

        private void OnGetMissionRewardInfoFailed(GetMissionRewardInfoFail failed)
        {
            // Only logs the reason; the view is left as OnPopupInit set it.
            LogService.Log(this, LogType.Network, "Couldn't get mission reward info {0}", failed.Reason);
        }

        private void OnStartMissionHandler()
        {
            if (IsFreeTutorialMission)
            {
                StartMission();
                return;
            }

            if (View.IsClanBoss)
            {
                // If the data is not a clan raid boss VO, nothing is dispatched and the popup
                // stays open.
                var startClanRaidBossVo = View.CurrentData as StartClanRaidBossVo;
                if (startClanRaidBossVo != null)
                {
                    StartClanBossMissionSignal.Dispatch(
                        new ClanBossMissionInfo(startClanRaidBossVo.ClanGameChampion.BaseId, startClanRaidBossVo.CurrentHp));
                    View.Close();
                }
                return;
            }

            // The comparison is strict: with cost 6 and energy 6 the mission starts, while with
            // cost 8 and energy 5 a no-energy request for 3 is dispatched. That request carries
            // the mission id and StartMission as the action to take after the purchase completes.
            if (_missionEnergyCost > App.UserInfo.Energy.Value)
            {
                NotEnoughEnergySignal.Dispatch(
                        new NotEnoughEnergyData
                        {
                            OutOfResourcesType = OutOfResourcesType.Energy,
                            Amount = View.EnergyCost - App.UserInfo.Energy.Value,
                            MissionId = _missionId,
                            OnBuyCompleteActionType = OnBuyCompleteActionType.StartMission
                        });
            }
            else
            {
                StartMission();
            }
        }

        private void StartMission()
        {
            // All views are closed before the start signal is dispatched.
            ViewManager.CloseAllViews(true);
            StartMissionSignal.Dispatch(_missionId);
        }
    }
}
