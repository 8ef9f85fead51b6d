/*
 * Start screen for the world boss event that shows the player's total damage, league icon and boss
 * health progress, and turns four button clicks into signals. OnApplyModel stores the model and
 * draws it once. Update then re-reads CurrentPercent every frame, so the bar and percent text
 * follow the model without another apply. The button handlers are attached only while the view is
 * enabled.
 */
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Gui.Views.Screens;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.WorldBoss.StartBoss
{
    public sealed class BossStartView : SubView<WorldBossEventInfo>
    {
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _battleButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _backButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _chestInfoButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _leaderboardButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dSprite _leagueSprite;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIProgressBar _progressBar;

        [SerializeField]
        [UsedImplicitly]
        private Text _percentText;

        [SerializeField]
        [UsedImplicitly]
        private Text _damageText;

        private WorldBossEventInfo _model;

        private readonly strange.extensions.signal.impl.Signal _battleSignal = new strange.extensions.signal.impl.Signal();

        public strange.extensions.signal.impl.Signal BattleSignal
        {
            get { return _battleSignal; }
        }

        private readonly strange.extensions.signal.impl.Signal _backSignal = new strange.extensions.signal.impl.Signal();

        public strange.extensions.signal.impl.Signal BackSignal
        {
            get { return _backSignal; }
        }

        private readonly strange.extensions.signal.impl.Signal _chestInfoSignal = new strange.extensions.signal.impl.Signal();

        public strange.extensions.signal.impl.Signal ChestInfoSignal
        {
            get { return _chestInfoSignal; }
        }

        private readonly strange.extensions.signal.impl.Signal _leaderboardSignal = new strange.extensions.signal.impl.Signal();

        public strange.extensions.signal.impl.Signal LeaderboardSignal
        {
            get { return _leaderboardSignal; }
        }

        protected override void OnApplyModel(WorldBossEventInfo model)
        {
            _model = model;
            _damageText.text = Assets.Scripts.Framework.Utils.SymbolUtil.FormatNumber(model.BossInfo.TotalDamage);
            // The percent is rounded up; for example, 0.4512 becomes 45.12 and then "46%".
            _percentText.text = string.Format("{0}%", Mathf.CeilToInt(model.CurrentPercent * 100.0f));
            _progressBar.Value = model.CurrentPercent;
            // The league icon comes from OverallDamage cast to int, while the damage text uses
            // BossInfo.TotalDamage.
            _leagueSprite.SetSprite(string.Format("r_{0}", model.BossSettings.GetIdentifierByScore((int)model.OverallDamage)));
        }

        [UsedImplicitly]
        private void Update()
        {
            // Nothing is drawn until a model has been applied.
            if (_model == null)
            {
                return;
            }

            // A negative CurrentPercent is treated as zero, so the text and bar never go below
            // "0%".
            var percent = _model.CurrentPercent >= 0.0f ? _model.CurrentPercent : 0.0f;
            _percentText.text = string.Format("{0}%", Mathf.CeilToInt(percent * 100.0f));
            _progressBar.Value = percent;
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            // Handlers are paired with OnDisable, so a disabled view sends no signals and a view
            // enabled again does not subscribe twice.
            _backButton.OnClick += OnBack;
            _battleButton.OnClick += OnBattle;
            _chestInfoButton.OnClick += OnChestInfo;
            _leaderboardButton.OnClick += OnLeaderboard;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _backButton.OnClick -= OnBack;
            _battleButton.OnClick -= OnBattle;
            _chestInfoButton.OnClick -= OnChestInfo;
            _leaderboardButton.OnClick -= OnLeaderboard;
        }

        private void OnBack()
        {
            _backSignal.Dispatch();
        }

        private void OnBattle()
        {
            _battleSignal.Dispatch();
        }

        private void OnChestInfo()
        {
            _chestInfoSignal.Dispatch();
        }

        private void OnLeaderboard()
        {
            _leaderboardSignal.Dispatch();
        }
    }
}
