namespace Minonix.Client.Core.StateMachine
{
    /// <summary>
    /// Base state: Initialize runs OnInitialize; Execute and Terminate do nothing unless overridden.
    /// </summary>
    public abstract class State<T> : IState<T>
    {
        protected IStateMachine<T> StateMachine { get; private set; }

        public void Initialize()
        {
            OnInitialize();
        }

        public virtual void Execute(float deltaTime)
        {
        }

        public virtual void Terminate()
        {
        }

        public void SetStateMachine(IStateMachine<T> stateMachine)
        {
            StateMachine = stateMachine;
        }

        protected virtual void OnInitialize()
        {
        }
    }
}
