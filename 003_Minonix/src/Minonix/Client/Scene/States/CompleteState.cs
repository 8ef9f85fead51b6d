/*
 * Final state of a loading chain. On entry it sends Completed to its own machine and then runs the
 * optional callback, which SceneLoader passes as OnLoadingFinished or null.
 */
using System;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    public sealed class CompleteState : SceneState
    {
        private readonly Action _onCompleted;

        public CompleteState(Action onCompleted)
        {
            _onCompleted = onCompleted;
        }

        protected override void OnInitialize()
        {
            StateMachine.Transition(SceneStateCommand.Completed);
            if (_onCompleted != null)
            {
                _onCompleted();
            }
        }
    }
}
