/*
 * Maps keys of type T to states, moves between them with Transition and drives the current state
 * through Update. Terminate and Clear end or empty the machine.
 */
using UnityEngine;

namespace Minonix.Client.Core.StateMachine
{
    /// <summary>
    /// Интерфейс для реализации классического стейт-машина.
    /// </summary>
    public interface IStateMachine<T>
    {
        GameObject GameObject { get; }

        /// <summary>
        /// The current state is reported by its key of type T, not by the state object.
        /// </summary>
        T CurrentState { get; }
        void AddState(T command, IState<T> state);
        void Transition(T command);
        void RemoveState(T command);
        void Update();

        void Terminate();
        void Clear();
    }
}
