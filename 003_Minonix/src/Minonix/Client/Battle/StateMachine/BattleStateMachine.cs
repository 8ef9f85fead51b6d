/*
 * Declares the battle state machine behind IBattleStateMachine, with an OnStateChanged event
 * carrying a State, a current IState and a table of IStateParameters keyed by State.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.StateMachine.Parameters;
using Minonix.Client.Battle.StateMachine.States;

namespace Minonix.Client.Battle.StateMachine
{
    public class BattleStateMachine : IBattleStateMachine
    {
        public event Action<State> OnStateChanged;

        private IState _currentBattleState;

        private Dictionary<State, IStateParameters> _battleStates;

        public BattleStateMachine() { }

        public void ChangeState(IStateParameters parameters)
        {
            
        }

        public void ApplyParametes(IStateParameters parameters)
        {

        }

    }
}
