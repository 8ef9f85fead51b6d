using System.Collections.Generic;
using Minonix.Utils.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Core.StateMachine
{
    /// <summary>
    /// One state per command. Transition shuts the current state down and enters the state of the
    /// command; a command with no state only becomes CurrentState (e.g. Completed).
    /// </summary>
    public class StateMachine<T> : IStateMachine<T>
    {
        private readonly Dictionary<T, IState<T>> _states = new Dictionary<T, IState<T>>();
        private IState<T> _state;

        public StateMachine(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        public GameObject GameObject { get; private set; }

        public T CurrentState { get; private set; }

        protected IDictionary<T, IState<T>> States
        {
            get { return _states; }
        }

        public void AddState(T command, IState<T> state)
        {
            state.SetStateMachine(this);
            _states[command] = state;
        }

        public void RemoveState(T command)
        {
            _states.Remove(command);
        }

        public virtual void Transition(T command)
        {
            LogTransition(command);
            Terminate();

            IState<T> state;
            _states.TryGetValue(command, out state);
            CurrentState = command;
            _state = state;
            // A state may transition again from its Initialize; that one then wins.
            if (state != null)
            {
                state.Initialize();
            }
        }

        public void Update()
        {
            if (_state != null)
            {
                _state.Execute(Time.deltaTime);
            }
        }

        public void Terminate()
        {
            var state = _state;
            _state = null;
            if (state != null)
            {
                state.Terminate();
            }
        }

        public void Clear()
        {
            Terminate();
            _states.Clear();
            CurrentState = default(T);
        }

        protected virtual void LogTransition(T command)
        {
            LogService.Log(this, LogType.Core, "Transition {0} -> {1}", CurrentState, command);
        }
    }
}
