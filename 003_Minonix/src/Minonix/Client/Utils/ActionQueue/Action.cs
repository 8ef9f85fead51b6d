using System;

namespace Minonix.Client.Utils.ActionQueue
{
    /// <summary>
    /// A step of an ActionQueue. Execute runs OnExecute; the step ends when it calls Complete,
    /// which runs OnComplete and then raises CompleteEvent with Result.
    /// </summary>
    public abstract class Action : IAction
    {
        private readonly Action<float> _progressChanged;

        protected Action(Action<float> progressChanged)
        {
            _progressChanged = progressChanged;
        }

        public event Action<object> CompleteEvent;

        public object Result { get; protected set; }

        public void Execute()
        {
            OnExecute();
        }

        public void Destroy()
        {
            OnDestroy();
        }

        /// <summary>
        /// An action with nothing to do completes at once.
        /// </summary>
        protected virtual void OnExecute()
        {
            Complete();
        }

        protected virtual void OnComplete()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected void OnProgressChanged(float progress)
        {
            if (_progressChanged != null)
            {
                _progressChanged(progress);
            }
        }

        protected void Complete()
        {
            OnComplete();
            if (CompleteEvent != null)
            {
                CompleteEvent(Result);
            }
        }
    }
}
