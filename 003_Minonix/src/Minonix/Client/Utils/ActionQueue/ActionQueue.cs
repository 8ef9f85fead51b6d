using System.Collections.Generic;

namespace Minonix.Client.Utils.ActionQueue
{
    /// <summary>
    /// Runs its actions one after another, each once the previous one has completed, then calls
    /// the callback given to Start.
    /// </summary>
    public class ActionQueue
    {
        public delegate void EventQueueDelegate();

        private readonly Queue<IAction> _actions = new Queue<IAction>();
        private IAction _current;
        private EventQueueDelegate _onComplete;

        public void Add(IAction action)
        {
            _actions.Enqueue(action);
        }

        public void Start(EventQueueDelegate onComplete)
        {
            _onComplete = onComplete;
            Next();
        }

        /// <summary>
        /// Drops the running and the waiting actions; the Start callback is not called.
        /// </summary>
        public void StopAction()
        {
            _actions.Clear();
            if (_current == null)
            {
                return;
            }

            _current.CompleteEvent -= OnActionComplete;
            _current.Destroy();
            _current = null;
        }

        private void Next()
        {
            if (_actions.Count == 0)
            {
                _current = null;
                if (_onComplete != null)
                {
                    _onComplete();
                }
                return;
            }

            _current = _actions.Dequeue();
            _current.CompleteEvent += OnActionComplete;
            _current.Execute();
        }

        private void OnActionComplete(object result)
        {
            _current.CompleteEvent -= OnActionComplete;
            _current.Destroy();
            Next();
        }
    }
}
