/*
 * States accept parameters through a generic method, so struct parameters pass without boxing.
 */
using Minonix.Client.Battle.StateMachine.Parameters;

namespace Minonix.Client.Battle.StateMachine.States
{
    public interface IState
    {
        void ApplyParametes<T>(T parameters) where T : IStateParameters;
    }
}
