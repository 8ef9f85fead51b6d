/*
 * Base for parameter objects. Each one names the State it targets, which BaseState tests against
 * its allowed set.
 */
using Motor.Model;

namespace Minonix.Client.Battle.StateMachine.Parameters
{
    public abstract class StateParameters : IStateParameters
    {
        public State State { get; private set; }

        public StateParameters(State state)
        {
            State = state;
        }
    }
}
