/*
 * A BaseState whose states come from the caller. Its parameter hook is empty, so accepted
 * parameters have no effect, and others get BaseState's error.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.StateMachine.Parameters;
using Motor.Model;

namespace Minonix.Client.Battle.StateMachine.States
{
    public class BattleState : BaseState
    {
        public BattleState(State currentState, 
                HashSet<State> allowedStates):
            base(currentState, allowedStates)
        {
        }

        protected override void OnApplyParametes(IStateParameters parameters)
        {
        }
    }
}
