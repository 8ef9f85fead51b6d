/*
 * Prepares a networked player-versus-player battle. The constructor seeds BattleRandom from the
 * settings. Players are initialised starting with the side whose turn comes first, and the other
 * side then draws an extra card. The battle moves to its Wait state only once the server confirms
 * Ready; the battle log is always created, and there is no emotion AI.
 */
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Battle.Players.Factory.Cards;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Type;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.Statistics.Events;
using Motor.Protocol.Messages;
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Game.Preparators
{
    public class PvpBattlePreparator : BattlePreparator
    {
        protected readonly PvpBattleSettings BattleSettings;

        public PvpBattlePreparator(BattleGame battleGame, BattleGameModel model) : base(battleGame, model)
        {
            CreateEmotionMenu();

            BattleSettings = App.BattleSettings as PvpBattleSettings;
            if (BattleSettings == null)
            {
                throw new Exception("Uncorrect battle settings, expected PvpBattleSettings");
            }

            // Seeding from the settings value makes BattleRandom produce the sequence that this
            // seed determines for the battle.
            BattleRandom.Instance.Initialize(BattleSettings.Seed);
        }

        protected override IPlayerFactory CreatePlayerFactory()
        {
            return new PvpPlayerFactory(BattleSettings, BattleGame.CardManager);
        }

        protected override ICardsFactory CreateCardsFactory()
        {
            return new PvpCardsFactory(App, _sendStatisticEventSignal);
        }

        /// <summary>
        /// The left side uses the user's name and PvP score and the right side the opponent's
        /// values from settings, set before the base creates the champion.
        /// </summary>
        protected override void InitPlayer(BattleFieldSide battleFieldSide, IPlayerController playerController)
        {
            playerController.InitUserStatsForPvp(
                battleFieldSide == BattleFieldSide.Left ? App.UserInfo.Name.Value : BattleSettings.OpponentName,
                battleFieldSide == BattleFieldSide.Left ? App.PvpInfo.Score : BattleSettings.OpponentScore);

            base.InitPlayer(battleFieldSide, playerController);
        }

        protected override void SendStatisticsLoadingDone()
        {
            _sendStatisticEventSignal.Dispatch(
                StatisticsEventType.PvpBattleLoadingComplete,
                "PLAYER",
                (DateTime.UtcNow - App.StartTime).TotalSeconds);
        }

        protected override void OnSceneReady()
        {
            base.OnSceneReady();

            CreateBattleLog();
        }

        /// <summary>
        /// The start side is captured before the request. On success the state becomes Wait with
        /// that side; on failure only an error is logged and the state is left unchanged.
        /// </summary>
        protected override void OnStartBattle()
        {
            InitEmotion();
            var startSide = BattleSettings.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right;
            NetworkManager.Instance.BattleManager.Ready(success =>
            {
                BattleGame.Instance.ChangeState(BattleState.Wait, startSide);
            },
            fail =>
            {
                Debug.LogError("Failed Ready");
            });
        }

        /// <summary>
        /// The starting side is initialised first and its opponent then draws one extra card; with
        /// YourTurn true the order is left, then right, then right draws.
        /// </summary>
        protected override void InitPlayers()
        {
            if (BattleSettings.YourTurn)
            {
                InitPlayer(BattleFieldSide.Left, BattleGameModel.LeftPlayer);
                InitPlayer(BattleFieldSide.Right, BattleGameModel.RightPlayer);
                BattleGameModel.RightPlayer.DrawCard(false);
            }
            else
            {
                InitPlayer(BattleFieldSide.Right, BattleGameModel.RightPlayer);
                InitPlayer(BattleFieldSide.Left, BattleGameModel.LeftPlayer);
                BattleGameModel.LeftPlayer.DrawCard(false);
            }
        }
    }
}
