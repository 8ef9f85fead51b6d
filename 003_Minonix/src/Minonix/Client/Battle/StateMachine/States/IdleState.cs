/*
 * Takes its current and allowed states from the caller. Its hook does nothing, so accepted
 * parameters change nothing, while rejected ones are logged by BaseState.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.StateMachine.Parameters;
using Motor.Model;

namespace Minonix.Client.Battle.StateMachine.States
{
    public class IdleState : BaseState
    {
        public IdleState(State currentState,
                HashSet<State> allowedStates) :
            base(currentState, allowedStates)
        {
        }

        protected override void OnApplyParametes(IStateParameters parameters)
        {
        }
    }
}
