/*
 * Rebuilds a PvP battle after a reconnect by replaying the server's battle history instead of
 * running the normal preparation. The constructor and Proceed set BattleGame.Reconnect, and
 * Proceed then asks the network battle manager to restore the session. On a reconnect state, the
 * first history entry decides whose turn it is and a ReconnectHandler parses the history. Its
 * Complete handler then clears the reconnect flags and returns the game to normal play. On a loss
 * state, the defeat result is shown at once.
 */
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Battle.Game.Preparators
{
    /// <summary>
    /// Battle prepator fo pvp battle.
    /// </summary>
    public class PvpReconnectBattlePreparator : PvpBattlePreparator
    {
        #region Properties

        /// <summary>
        /// Gets reconnect handler.
        /// </summary>
        public ReconnectHandler ReconnectHandler { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpReconnectBattlePreparator"/> class.
        /// </summary>
        /// <param name="battleGame">Battle game instance.</param>
        /// <param name="model">Battle game model instance.</param>
        public PvpReconnectBattlePreparator(BattleGame battleGame, BattleGameModel model) : base(battleGame, model)
        {
            BattleGame.Reconnect = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Empty override, so the reconnect path sends nothing at this step.
        /// </summary>
        protected override void SendStatisticsLoadingDone()
        {
        }

        /// <summary>
        /// Zero delays here and in the next two overrides create restored units and champions and
        /// play animations without waiting.
        /// </summary>
        protected override float GetUnitCreationDelay(BattleFieldSide side)
        {
            return 0f;
        }

        protected override float GetChampionCreationDelay(BattleFieldSide side)
        {
            return 0f;
        }

        protected override float GetAnimationDelay()
        {
            return 0;
        }

        /// <summary>
        /// Finalize battle process preparation.
        /// </summary>
        public override void Proceed()
        {
            BattleGame.Reconnect = true;
            Restore();
        }

        /// <summary>
        /// Empty override, so nothing runs at scene-ready during a reconnect.
        /// </summary>
        protected override void OnSceneReady()
        {
            
        }

        protected override void OnStartBattle()
        {
            InitEmotion();
            // Restore sets YourTurn from the first history entry before StartPrepareBattle runs.
            // True makes the left side act, and false the right.
            var side = BattleSettings.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right;
            BattleGame.ChangeState(BattleState.ActorChanged, side);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Follows the same steps as Restore's reconnect branch, but fetches data through
        /// RestorePvpReplay and has no loss branch. A failure is only logged.
        /// </summary>
        private void ReplayReconnectBattle()
        {
            NetworkManager.Instance.BattleManager.RestorePvpReplay(success =>
            {
                BattleSettings.YourTurn = ((PvpActorChanged)success.History[0]).YourTurn;
                ReconnectHandler = new ReconnectHandler(BattleGame.CardManager.EffectManager, BattleGame);
                ReconnectHandler.Parse(success.History);
                ReconnectHandler.Complete += () =>
                {
                    BattleGame.Reconnect = false;
                    ((PvpBattleSettings)App.BattleSettings).Reconnect = false;
                    BattleGame.BattleField.TargetManager.InitializeTargetSelector(App.BattleSettings);
                    BattleGame.CardManager.InitializeCardHandler();
                    App.AllowSceneActivation = true;

                    BattleGame.CurrentPlayer.ActiveStoneBoard(true);

                    BattleGame.ChangeState(BattleState.Wait, BattleGame.CurrentPlayer.BattleFieldSide);
                };

                StartPrepareBattle();
            }, fail =>
            {
                Debug.LogError("Failed RestorePvpSession");
            });
        }

        private void Restore()
        {
            NetworkManager.Instance.BattleManager.RestorePvp(success =>
            {
                var reconnectState = success.State as RestorePvpSessionSuccess.ReconnectState;
                if (reconnectState != null)
                {
                    // The first history entry is cast to PvpActorChanged, and its YourTurn flag
                    // decides who moves once the replay is done.
                    BattleSettings.YourTurn = ((PvpActorChanged)reconnectState.History[0]).YourTurn;
                    ReconnectHandler = new ReconnectHandler(BattleGame.CardManager.EffectManager, BattleGame);
                    ReconnectHandler.Parse(reconnectState.History);
                    // Runs when the handler reports completion. It clears both reconnect flags so
                    // later actions are handled as live. It then sets up target selection and card
                    // handling, lets the scene activate, enables the current player's stone board
                    // and enters Wait for that player's side.
                    ReconnectHandler.Complete += () =>
                    {
                        BattleGame.Reconnect = false;
                        ((PvpBattleSettings)App.BattleSettings).Reconnect = false;
                        BattleGame.BattleField.TargetManager.InitializeTargetSelector(App.BattleSettings);
                        BattleGame.CardManager.InitializeCardHandler();
                        App.AllowSceneActivation = true;

                        BattleGame.CurrentPlayer.ActiveStoneBoard(true);

                        BattleGame.ChangeState(BattleState.Wait, BattleGame.CurrentPlayer.BattleFieldSide);
                    };

                    StartPrepareBattle();
                }
                else
                {
                    // We lost the battle and got defeat result

                    var lossState = success.State as RestorePvpSessionSuccess.LossState;

                    App.AllowSceneActivation = true;
                    BattleGame.Reconnect = false;
                    // The shown rank change is the absolute gap between the stored score and the
                    // post-loss score, so 1200 and 1175 give 25. App.PvpInfo is updated only after
                    // this, so the old score is still readable here.
                    BattleGame.View.ShowBattleResult(new BattleReward
                    {
                        PvpInfo = lossState.Pvp,
                        PvpRankDiff = Mathf.Abs(App.PvpInfo.Score - lossState.Pvp.Score),
                        IsWon = false
                    });
                    App.PvpInfo.Update(lossState.Pvp);
                }

            }, fail =>
            {
                // Even on failure the scene may activate and the game leaves reconnect mode.
                Debug.LogError("Failed RestorePvpSession");
                App.AllowSceneActivation = true;
                BattleGame.Reconnect = false;
            });
        }

        #endregion
    }
}
