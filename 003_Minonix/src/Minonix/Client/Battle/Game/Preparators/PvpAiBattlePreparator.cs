/*
 * Prepares a battle against an AI opponent, set up like PvP with names and scores. Most features
 * depend on the PvP tutorial. Until it is complete there is no emotion menu or battle log,
 * tutorial cards are used, and OnStartBattle changes no state. Once it is complete, the starting
 * side comes from YourTurn and the other side draws an extra card.
 */
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Emotions;
using Minonix.Client.Battle.Emotions.AI;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Battle.Players.Factory.Cards;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Type;
using Minonix.Client.Hints;
using Minonix.Client.Statistics.Events;
using Assets.Scripts.Tutorials;
using UnityEngine;
using System;

namespace Minonix.Client.Battle.Game.Preparators
{
    public class PvpAiBattlePreparator : BattlePreparator
    {
        private readonly PvpAiBattleSettings _battleSettings;

        public PvpAiBattlePreparator(BattleGame battleGame, BattleGameModel model) : base(battleGame, model)
        {
            _battleSettings = App.BattleSettings as PvpAiBattleSettings;
            if (_battleSettings == null)
            {
                throw new Exception("Uncorrect battle settings, expected PvpAiBattleSettings");
            }

            // Emotion objects are created only after the PvP tutorial, matching the same check in
            // OnStartBattle, where InitEmotion uses them.
            if (App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
            {
                CreateEmotionMenu();
                CreateEmotionAi();
            }
        }

        protected override IPlayerFactory CreatePlayerFactory()
        {
            return new PvpAiPlayerFactory(_battleSettings, BattleGame.CardManager);
        }

        protected override ICardsFactory CreateCardsFactory()
        {
            // Regular PvP cards need both the base and the PvP tutorial finished; otherwise the
            // tutorial factory is used.
            if (App.UserInfo.BaseTutorialCompleted && App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
                return new PvpCardsFactory(App, _sendStatisticEventSignal);
            return new TutorialPvpCardsFactory(App, _sendStatisticEventSignal);
        }

        /// <summary>
        /// The left side shows the user's name and PvP score and the right side the opponent's
        /// values from settings; this runs before the base creates the champion.
        /// </summary>
        protected override void InitPlayer(BattleFieldSide battleFieldSide, IPlayerController playerController)
        {
            playerController.InitUserStatsForPvp(
                battleFieldSide == BattleFieldSide.Left ? App.UserInfo.Name.Value : _battleSettings.OpponentName,
                battleFieldSide == BattleFieldSide.Left ? App.PvpInfo.Score : _battleSettings.OpponentScore);

            base.InitPlayer(battleFieldSide, playerController);
        }

        /// <summary>
        /// Reports the opponent kind as "BOT", with seconds since app start sent as an untruncated
        /// double.
        /// </summary>
        protected override void SendStatisticsLoadingDone()
        {
            _sendStatisticEventSignal.Dispatch(
                StatisticsEventType.PvpBattleLoadingComplete,
                "BOT",
                (DateTime.UtcNow - App.StartTime).TotalSeconds);
        }

        protected override void OnSceneReady()
        {
            base.OnSceneReady();

            if (App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
                CreateBattleLog();
        }

        /// <summary>
        /// For example, with YourTurn false the right side starts: the left player draws one card,
        /// the timer is reset to the default, and the right side becomes the actor.
        /// </summary>
        protected override void OnStartBattle()
        {
            if (App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
            {
                InitEmotion();
                var startSide = _battleSettings.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right;

                BattleGameModel.PlayerControllers[startSide.GetOpponentSide()].DrawCard(false);

                BattleGame.View.Timer.SetTime(_battleSettings.DefaultTimer);
                BattleGame.ChangeState(BattleState.ActorChanged, startSide);
            }
        }

        private void CreateEmotionAi()
        {
            if (_battleSettings.BotBehavior != null)
            {
                var aiEmotionController = new PvpAiEmotionController(
                    _emotionModel,
                    _emotionView,
                    BattleFieldSide.Right,
                    _emotionController,
                    _battleSettings.BotBehavior);
            }
        }
    }
}
