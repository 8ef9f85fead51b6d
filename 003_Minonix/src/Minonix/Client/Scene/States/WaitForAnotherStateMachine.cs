using Minonix.Client.Core.StateMachine;
using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Waits until the other machine has reached Completed (its CompleteState has run).
    /// </summary>
    public sealed class WaitForAnotherStateMachine : SceneState
    {
        private readonly IStateMachine<SceneStateCommand> _anotherStateMachine;

        public WaitForAnotherStateMachine(IStateMachine<SceneStateCommand> anotherStateMachine)
        {
            _anotherStateMachine = anotherStateMachine;
        }

        public override void Execute(float deltaTime)
        {
            if (_anotherStateMachine.CurrentState == SceneStateCommand.Completed)
            {
                StateMachine.Transition(SceneStateCommand.WaitForAnotherStateMachineCompleted);
            }
        }
    }
}
