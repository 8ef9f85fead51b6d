/*
 * Builds the select-champion screen. OnLoad gives its own signals to the pool list, so drops in
 * the list reach the mediator that listens on this view. It then fills the selector from the
 * player's slots. The card list holds owned champions first, followed by base champions the player
 * lacks, which are created locked. The mediator's results are passed back to the pool list through
 * OnSelectChampionComplete and OnSelectChampionCancel. On unload, a champion selected in the
 * selector is saved as the current champion if it differs.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Factory;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Screens.SelectChampion.Domain;
using Minonix.Client.Gui.Views.SelectChampion;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.SelectChampion
{
    public class SelectChampionScreenView : ScreenBase
    {
        [Inject]
        public IApp App { get; set; }

        [SerializeField, UsedImplicitly]
        private ChampionSelector _championSelector;
        [SerializeField, UsedImplicitly]
        private ChampionsPoolList _championsPoolList;
        [SerializeField, UsedImplicitly]
        private ChangeChampionQuestion _changeChampionQuestion;

        /// <summary>
        /// Created in OnLoad and used to build models for champions the player does not own.
        /// </summary>
        private GameFactory _gameFactory;

        internal Signal<int, int?, bool> ChangeChampionSignal = new Signal<int, int?, bool>();
        internal Signal<int> AddChampionSignal = new Signal<int>();

        public ChangeChampionQuestion ChangeChampionQuestion
        {
            get { return _changeChampionQuestion; }
        }

        public override void OnLoad(Action onComplete = null)
        {
            base.OnLoad(onComplete);

            _gameFactory = new GameFactory(App.Settings, App);

            WindowView.Instance.TitleKey = LocalizedTextKey.WindowSelectChampionTitle.ToString();
            WindowView.Instance.Show(true);

            // These must be set before the list is used, because its drop handlers dispatch
            // through these same signal objects.
            _championsPoolList.ChangeChampionSignal = ChangeChampionSignal;
            _championsPoolList.AddChampionSignal = AddChampionSignal;

            _championSelector.OnBuySlotAction = OnBuySlotComplete;
            _championSelector.Initialize(App.UserInfo.UserChampions.PlayerChampionSlots,
                App.UserInfo.UserChampions.CurrentChampion);

            var championsList = new List<ChampionData>();

            foreach (var champ in App.UserInfo.UserChampions.Champions)
            {
                championsList.Add(new ChampionData()
                {
                    GameChampion = champ.Value
                });
            }

            // Skips any base champion whose Id matches the BaseId of an owned champion. Each
            // remaining one gets a new model carrying the player's stats info and is marked
            // locked.
            foreach (var champion in App.Settings.BaseChampions)
            {
                if (championsList.Exists(c => c.GameChampion != null && c.GameChampion.BaseId == champion.Value.Id))
                    continue;

                GameChampion gameChampion = _gameFactory.CreateGameChampion(champion.Key);
                gameChampion.StatsInfo = App.UserInfo.StatsInfo;

                championsList.Add(new ChampionData()
                {
                    GameChampion = gameChampion,
                    Locked = true
                });
            }

            _championsPoolList.Init(championsList);

            // The special action runs once per request, and its flag is cleared first.
            if (DoSpecialAction)
            {
                DoSpecialAction = false;
                SpecialAction();
            }
        }

        public void OnSelectChampionComplete()
        {
            _championsPoolList.OnCompleteSelectChampion();
        }

        public void OnSelectChampionCancel()
        {
            _championsPoolList.OnCancelSelectChampion();
        }

        /// <summary>
        /// After a slot purchase, finds the first empty slot that is not locked, or falls back to
        /// the last slot. For example, slots [filled, empty and locked, empty] give index 2. It
        /// then rebuilds the selector and the list's drop areas and turns to that page.
        /// </summary>
        public void OnBuySlotComplete()
        {
            var championList = App.UserInfo.UserChampions.PlayerChampionSlots;
            var newEmptyItemIndex = championList.Count - 1;
            for (int i = 0; i < championList.Count; i++)
            {
                if (!championList[i].IsEmptySlot || championList[i].IsLocked)
                    continue;

                newEmptyItemIndex = i;
                break;
            }

            _championSelector.Initialize(championList, App.UserInfo.UserChampions.CurrentChampion);
            _championsPoolList.InitDropAreas();
            _championSelector.SetPage(newEmptyItemIndex);
        }

        public override void OnUnload(Action onComplete = null)
        {
            // Only writes the current champion when the selector holds a selection whose BaseId
            // differs from the current one.
            if (_championSelector.SelectedChampion != null &&
                _championSelector.SelectedChampion.BaseId != App.UserInfo.UserChampions.CurrentChampion.BaseId)
            {
                App.UserInfo.UserChampions.SelectCurrentChampion(_championSelector.SelectedChampion.BaseId);
            }

            base.OnUnload(onComplete);
            WindowView.Instance.Hide();
        }

        public override string GetTitle()
        {
            return ViewType.SelectChampion;
        }

        /// <summary>
        /// Opens the first empty slot with a non-zero SlotPrice, or the last slot if there is none,
        /// and clicks it as if the player had.
        /// </summary>
        protected override void SpecialAction()
        {
            var champions = _championSelector.ChampionSelectorItems;
            var itemIndex = champions.Count - 1;
            for (int i = 0; i < champions.Count; ++i)
            {
                if (champions[i].CurrentItemData.IsEmptySlot && champions[i].CurrentItemData.SlotPrice != 0)
                {
                    itemIndex = i;
                    break;
                }
            }

            _championSelector.SetPage(itemIndex);
            _championSelector.ChampionSelectorItems[itemIndex].ClickHandler();
        }
    }
}
