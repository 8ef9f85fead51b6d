/*
 * One state of a generic state machine: it is initialized, executed with a delta time, terminated,
 * and given its owning machine.
 */
using UnityEngine;

namespace Minonix.Client.Core.StateMachine
{
    /// <summary>
    /// Состояние стейт машины.
    /// </summary>
    public interface IState<T>
    {
        void Initialize();
        void Execute(float deltaTime);
        void Terminate();
        void SetStateMachine(IStateMachine<T> stateMachine);
    }
}
