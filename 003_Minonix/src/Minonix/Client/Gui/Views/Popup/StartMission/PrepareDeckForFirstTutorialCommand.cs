/*
 * Prepares the player's deck for the first tutorial mission and then starts it. Execute fills the
 * deck's units with every guardian the data service returns and saves the deck. Only when the save
 * reports success does it ask the mission proxy to start the mission. On success, the load command
 * runs as a tutorial, so no energy is charged.
 */
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using static Motor.Protocol.Messages.UserChampionSlot;
using Motor.Shared;
using Scripts.Core;
using Scripts.Core.Services;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class PrepareDeckForFirstTutorialCommand : IPrepareDeckForFirstTutorialCommand
    {
        /// <summary>
        /// Kept so the start callbacks, which take no arguments, know which mission to load.
        /// </summary>
        private int _missionId;

        [UsedImplicitly]
        [Inject]
        public ILoadMissionCommand LoadMissionCommand { get; set; }

        [UsedImplicitly]
        [Inject]
        public IDataService DataService { get; set; }

        [UsedImplicitly]
        [Inject]
        public IMissionProxy MissionProxy { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        public void Execute(int missionId)
        {
            _missionId = missionId;

            ChampionDeck deck = App.PlayerChampion.UserChampion.Deck;

            var guardians = DataService.GetUserGuardians(App.PlayerChampion);

            // A null guardian list leaves the deck's units as they were.
            if (guardians != null)
            {
                deck.Units =
                    guardians.Select(g => g.Id).ToList();
            }

            DataService.UpdateDeck(App.PlayerChampion.UserChampion.UserChampionSlot, (res) =>
            {
                // On a failed save, the mission is never started.
                if (!res)
                {
                    Debug.LogError("DeckUpdate failed");
                    return;
                }

                MissionProxy.MissionStart(missionId, OnMissionStartSucceed, OnMissionStartFailed, true);
            });
        }

        private void OnMissionStartSucceed()
        {
            LoadMissionCommand.Execute(_missionId, true);
        }

        private void OnMissionStartFailed()
        {
            // Only logs: no deck or scene change follows.
            LogService.Log(this, Minonix.Core.Logger.LogType.Game, "Couldn't start mission.");
        }
    }
}
