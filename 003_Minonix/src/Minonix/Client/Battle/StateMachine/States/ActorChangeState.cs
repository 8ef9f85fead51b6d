/*
 * A state built with Battle as both its current state and its only allowed state. Its parameter
 * hook branches only on ActorChanged parameters.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.StateMachine.Parameters;
using Motor.Model;

namespace Minonix.Client.Battle.StateMachine.States
{
    public class ActorChangeState : BaseState
    {
        public ActorChangeState() :
            base(State.Battle, new HashSet<State>{State.Battle})
        {

        }

        protected override void OnApplyParametes(IStateParameters parameters)
        {
            if (parameters.State == State.ActorChanged)
            {
                
            }
        }
    }
}
