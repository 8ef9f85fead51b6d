/*
 * Prepares campaign missions. It requires campaign settings, creates the emotion menu, and adds an
 * AI emotion controller when the mission has bot behaviour. It picks tutorial or regular card
 * factories from the base tutorial state and starts the battle with the left side acting. The
 * battle log and hint system are added only under progress conditions read from UserInfo.
 */
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Emotions;
using Minonix.Client.Battle.Emotions.AI;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Battle.Players.Factory.Cards;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Hints;
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Game.Preparators
{
    public class CampaignBattlePreparator : BattlePreparator
    {
        private readonly CampaignBattleSettings _battleSettings;

        /// <summary>
        /// App is already set by the base constructor, so the settings cast works here; any other
        /// settings type throws.
        /// </summary>
        public CampaignBattlePreparator(BattleGame battleGame, BattleGameModel model) : base(battleGame, model)
        {
            _battleSettings = App.BattleSettings as CampaignBattleSettings;
            if (_battleSettings == null)
            {
                throw new Exception("Uncorrect battle settings, expected CampaignBattleSettigns");
            }

            CreateEmotionMenu();
            CreateEmotionAi();
        }

        protected override IPlayerFactory CreatePlayerFactory()
        {
            return new PlayerFactory(_battleSettings, BattleGame.CardManager);
        }

        /// <summary>
        /// Until the base tutorial is finished, cards come from the tutorial factory.
        /// </summary>
        protected override ICardsFactory CreateCardsFactory()
        {
            if (App.UserInfo.BaseTutorialCompleted)
                return new CampaignCardsFactory(App, _sendStatisticEventSignal);
            return new TutorialCampaignCardsFactory(App, _sendStatisticEventSignal);
        }

        /// <summary>
        /// Reports the mission index and whole seconds since app start; the int cast truncates, so
        /// 12.7 s becomes 12.
        /// </summary>
        protected override void SendStatisticsLoadingDone()
        {
            _sendStatisticEventSignal.Dispatch(
                StatisticsEventType.LevelLoadingComplete,
                App.Settings.CampaignSettings.GetMissionIndex(_battleSettings.CurrentMission.MissionId),
                (int)(DateTime.UtcNow - App.StartTime).TotalSeconds);
        }

        protected override void OnSceneReady()
        {
            base.OnSceneReady();

            if (App.UserInfo.BaseTutorialCompleted)
                CreateBattleLog();
        }

        /// <summary>
        /// The emotion controller is initialised before the emotion menu is hidden, and the left
        /// side is given the first move.
        /// </summary>
        protected override void OnStartBattle()
        {
            InitEmotion();
            _emotionView.SetMenuVisibility(false);
            CreateHintSystem();

            BattleGame.ChangeState(BattleState.ActorChanged, BattleFieldSide.Left);
        }

        private void CreateEmotionAi()
        {
            if (_battleSettings.BotBehavior != null)
            {
                var aiEmotionController = new CampaignAiEmotionController(_emotionModel, _emotionView, BattleFieldSide.Right,
                    _emotionController, _battleSettings.BotBehavior);
            }
        }

        /// <summary>
        /// Hints are set up only when the last open campaign sits at index 1 of the configured
        /// order; any other index, including -1 for an id not in the list, returns early.
        /// </summary>
        private void CreateHintSystem()
        {
            var lastCampaignId = App.UserInfo.CampaignProgress.GetLastOpenCampaignId(false);
            var lastCampaignIndex = App.Settings.CampaignSettings.CampaignsOrder.IndexOf(lastCampaignId);

            if (lastCampaignIndex != 1)
                return;

            GameObject battleEventObject = new GameObject("BattleEventSystem");
            BattleEventSystem battleEventSystem = battleEventObject.AddComponent<BattleEventSystem>();
            battleEventSystem.Init(BattleGame);

            BattleHintManager battleHintManager = new BattleHintManager(BattleGame, battleEventSystem);
        }
    }
}
