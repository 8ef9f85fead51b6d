/*
 * Changes battle state from a parameter object that carries the target State, applies parameters,
 * and announces state changes.
 */
using System;

using Minonix.Client.Battle.StateMachine.Parameters;
using Minonix.Client.Battle.StateMachine.States;

namespace Minonix.Client.Battle.StateMachine
{
    public interface IBattleStateMachine
    {
        void ChangeState(IStateParameters parameters);

        void ApplyParametes(IStateParameters parameters);

        event Action<State> OnStateChanged;
    }
}
