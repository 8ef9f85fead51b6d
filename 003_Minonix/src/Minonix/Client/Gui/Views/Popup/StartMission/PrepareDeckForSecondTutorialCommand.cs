/*
 * Builds a fixed deck for the second tutorial mission, saves it, then starts the mission the same
 * way the first-tutorial command does. Guardians are kept only when their BaseId is one of four
 * listed values, and spells only when their BaseId is 47. Every matching instance is added, so
 * several copies with the same base id all go in. The deck's unit and spell lists are replaced
 * rather than merged, and end up empty if nothing matches.
 */
using System.Collections.Generic;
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
    public class PrepareDeckForSecondTutorialCommand : IPrepareDeckForSecondTutorialCommand
    {
        /// <summary>
        /// Read by OnMissionStartSucceed, which receives no arguments.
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

            //SetDeck
            ChampionDeck deck = App.PlayerChampion.UserChampion.Deck;

            var guardians = DataService.GetUserGuardians(App.PlayerChampion);

            List<ObjectId> firstGuardians = new List<ObjectId>();
            foreach (var guardian in guardians)
            {
                if (guardian.BaseId == 227 ||
                    guardian.BaseId == 115 ||
                    guardian.BaseId == 322 ||
                    guardian.BaseId == 233)
                {
                    firstGuardians.Add(guardian.Id);
                }
            }

            // Replaces the whole unit list, dropping any guardian outside the listed set.
            deck.Units = firstGuardians;

            var spells = DataService.GetFreeSpells(App.PlayerChampion);
            List<ObjectId> firstSpells = new List<ObjectId>();
            foreach (var spell in spells)
            {
                if (spell.BaseId == 47)
                {
                    firstSpells.Add(spell.Id);
                }
            }

            // Replaces the whole spell list the same way.
            deck.Spells = firstSpells;

            DataService.UpdateDeck(App.PlayerChampion.UserChampion.UserChampionSlot, (res) =>
            {
                // A failed save logs an error and the mission is not started.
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
            // Passing true makes LoadMissionCommand skip the energy charge.
            LoadMissionCommand.Execute(_missionId, true);
        }

        private void OnMissionStartFailed()
        {
            LogService.Log(this, Minonix.Core.Logger.LogType.Game, "Couldn't start mission.");
        }
    }
}
