/*
 * Runs the stone-swap step of the battle state machine. Applying its parameters asks the board
 * controller to swap two cells. Each match the board view then reports goes to the battle field's
 * sphere processor and to the current player. The handler is attached to the view's Matching event
 * at construction and removed in OnDispose, so the state keeps receiving matches until it is
 * disposed.
 */
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.StateMachine.Parameters;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using System.Collections.Generic;
using System.Linq;

namespace Minonix.Client.Battle.StateMachine.States
{
    public sealed class SwapStonesState : BaseState
    {
        readonly StoneBoardController _stoneBoardController;
        readonly BattleGame _battleGame;
        readonly IBattleField _battleField;

        public SwapStonesState(StoneBoardController stoneBoardController)
            : base(State.SwapStones,
                new HashSet<State>
                {
                    State.SwapStones,
                })
        {
            _stoneBoardController = stoneBoardController;
            _stoneBoardController.View.Matching += OnMatching;

            // Battle game and field are cached once here, while CurrentPlayer is read fresh on
            // every match.
            _battleGame = BattleGame.Instance;
            _battleField = _battleGame.BattleField;
        }

        protected override void OnDispose()
        {
            _stoneBoardController.View.Matching -= OnMatching;
        }

        protected override void OnApplyParametes(IStateParameters parameters)
        {
            // A null parameter, or any type other than SwapStonesParameters, falls to the error
            // branch and no swap happens.
            var parameter = parameters as SwapStonesParameters;
            if (parameter != null)
                _stoneBoardController.SwapStones(parameter.Src, parameter.Dest);
            else
            {
                LogService.Error(this, LogType.Game, "Stoneboard StateParameters is null.");
                return;
            }
        }

        protected override void OnTerminate() { }

        void OnMatching(bool isCascade, Match match)
        {
            var currentPlayer = _battleGame.CurrentPlayer;

            currentPlayer.DisableCards();

            _battleField.SpheresProcessor.ProcessMatch(match, isCascade, currentPlayer.BattleFieldSide);

            // A direct match always counts; a cascade match counts only if it is in BaseMatches,
            // which is read after ProcessMatch above has run.
            var tryGetUseActionAtMatch = !isCascade || _battleField.SpheresProcessor.BaseMatches.Contains(match);

            currentPlayer.ProcessMatch(match, tryGetUseActionAtMatch);
        }
    }
}
