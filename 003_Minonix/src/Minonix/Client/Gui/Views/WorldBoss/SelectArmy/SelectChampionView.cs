/*
 * Shows a champion card with its health, deck size and a refresh countdown, and dispatches the
 * injected UnlockArmySignal when that countdown reports it has unlocked. Init fills the card and
 * timer from a SelectChampionData, and the enable/disable pair keeps the timer's Unlocked event
 * wired only while the view is active.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.WorldBoss.Signals;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
    public sealed class SelectChampionView : View
    {
        #region Injects

        [Inject]
        [UsedImplicitly]
        public UnlockArmySignal UnlockArmySignal { get; private set; }

        #endregion

        [SerializeField] [UsedImplicitly] private Minonix.Client.Gui.Views.New.ChampionCardView _cardView;
        [SerializeField] [UsedImplicitly] private RefreshTimerView _refreshTimerView;

        private Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain.SelectChampionData _model;

        public void Init(Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain.SelectChampionData model)
        {
            // Applying the same model reference again does nothing, so repeated Init calls don't
            // restart the timer.
            if (_model == model)
                return;

            _cardView.Init(model.Champion);
            _cardView.SetCurrentHp(model.Health);
            _cardView.SetDeckSize(model.DeckSize);

            var refreshTime = model.Champion.GetWorldBossRefreshTime();
            // An available champion gets a zero countdown; otherwise the timer counts down the
            // champion's world boss refresh time.
            _refreshTimerView.Init(model.Available ? System.TimeSpan.Zero : refreshTime);

            _model = model;
        }

        #region Unity

        [UsedImplicitly]
        private void OnEnable()
        {
            _refreshTimerView.Unlocked += OnUnlocked;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _refreshTimerView.Unlocked -= OnUnlocked;
        }

        #endregion

        #region Handlers

        private void OnUnlocked()
        {
            UnlockArmySignal.Dispatch();
        }

        #endregion
    }
}
