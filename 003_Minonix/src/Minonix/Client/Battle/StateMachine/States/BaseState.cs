/*
 * Base for battle states. It records its own State and the set of States whose parameters it
 * accepts, filters incoming parameters against that set, and forwards Dispose and Terminate to
 * overridable hooks.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.StateMachine.Parameters;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;

namespace Minonix.Client.Battle.StateMachine.States
{
    public abstract class BaseState : IState, IDisposable
    {
        private readonly State _currentState;
        private readonly HashSet<State> _allowedStates;

        public BaseState(State currentState,
                HashSet<State> allowedStates)
        {
            _allowedStates = allowedStates;
            _currentState = currentState;
        }

        public void Dispose()
        {

            OnDispose();
        }

        /// <summary>
        /// Only parameters whose State is in the allowed set reach OnApplyParametes. Any other is
        /// dropped after an error that names both states.
        /// </summary>
        public void ApplyParametes<T>(T parameters) where T : IStateParameters
        {
            if (_allowedStates.Contains(parameters.State))
            {
                OnApplyParametes(parameters);
            }
            else
            {
                LogService.Error(this, LogType.Game,
                    "Couldn't apply {0} when {1} state run.",
                    parameters.State, _currentState);
            }
        }

        public void Terminate()
        {
            OnTerminate();
        }

        protected abstract void OnApplyParametes(IStateParameters parameters);

        /// <summary>
        /// These hooks are empty by default, so subclasses override only the ones they need.
        /// </summary>
        protected virtual void OnDispose() {}
        protected virtual void OnTerminate() {}
    }
}
