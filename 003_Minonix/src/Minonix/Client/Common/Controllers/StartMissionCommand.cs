/*
 * Starts a campaign mission by id and picks the path from tutorial progress. While the base
 * tutorial is unfinished, the first and second missions go through deck-preparation commands.
 * Otherwise the mission is started on the server, flagged as a tutorial only in the
 * replay-tutorial case. A deck with fewer than three units gets a not-enough-guardians popup
 * instead.
 */
using Assets.Scripts.Tutorials;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Scripts.Core.Services;
using strange.extensions.command.impl;

namespace Minonix.Client.Common.Controllers
{
    public class StartMissionCommand : Command
    {
        /// <summary>
        /// Kept from TryStartMission so the success callback passes the same tutorial flag to the
        /// load command.
        /// </summary>
        private bool _isTutorial;
        
        [Inject]
        public int MissionId { get; set; }

        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public IPrepareDeckForFirstTutorialCommand PrepareDeckForFirstTutorialCommand { get; set; }

        [UsedImplicitly]
        [Inject]
        public IPrepareDeckForSecondTutorialCommand PrepareDeckForSecondTutorialCommand { get; set; }

        [UsedImplicitly]
        [Inject]
        public ILoadMissionCommand LoadMissionCommand { get; set; }

        [UsedImplicitly]
        [Inject]
        public IMissionProxy DataService { get; set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        public override void Execute()
        {
            // During the base tutorial, the first unfinished group of StartFirstMission and
            // StartSecondMission picks its preparation command; once both are done the mission
            // starts normally.
            if (App.UserInfo.BaseTutorialCompleted == false)
            {
                if (!App.UserInfo.IsTutorialComplete(TutorialGroup.StartFirstMission))
                {
                    PrepareDeckForFirstTutorialCommand.Execute(MissionId);
                }
                else if (!App.UserInfo.IsTutorialComplete(TutorialGroup.StartSecondMission))
                {
                    PrepareDeckForSecondTutorialCommand.Execute(MissionId);
                }
                else
                {
                    TryStartMission(false);
                }
            }
            else if (App.UserInfo.IsTutorialComplete(TutorialGroup.ReplayMission) == false)
            {
                TryStartMission(App.UserInfo.IsCanStartReplayTutorial);
            }
            else
            {
                TryStartMission(false);
            }
        }

        private void TryStartMission(bool isTutorial)
        {
            _isTutorial = isTutorial;
            
            // Three units is the minimum deck; with two, the popup appears and no request is sent.
            if (App.PlayerChampion.UserChampion.Deck.Units.Count >= 3)
            {
                DataService.MissionStart(MissionId, OnStartMissionSucceed, OnStartMissionFailed, isTutorial);
            }
            else
            {
                ViewManager.SetView("NotEnoughResourcesPopup",
                    new NotEnoughResourcesVO()
                {
                    Type = Gui.Views.Popup.NotEnoughResources.NotEnoughResourcesType.Guardians,
                    GameChampion = App.PlayerChampion
                });
            }
        }

        private void OnStartMissionSucceed()
        {
            LoadMissionCommand.Execute(MissionId, _isTutorial);
        }

        private void OnStartMissionFailed()
        {
            global::Statics.GlobalErrorHandler.ShowErrorInfoPopup("Sorry, but we couldn't start mission.");
        }
    }
}
