/*
 * Runs queued tutorials one at a time on request. Add hooks a tutorial's Completed event and
 * enqueues it, and Run dequeues the next one and starts it. Changed fires on every dequeue
 * attempt, with a null Item once the queue is empty. Completed is relayed once per tutorial,
 * because the handler unhooks itself. Completion does not call Run, so the owner has to call Run
 * again to advance.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Tutorials
{
    internal class TutorialController
    {
        private readonly Queue<ITutorial> _items;

        public event TutorialChangedHandler Completed;
        public event TutorialChangedHandler Changed;

        /// <summary>
        /// Counts only tutorials not yet dequeued; one that is running is no longer included.
        /// </summary>
        public int TutorialItemsCount
        {
            get { return _items.Count; }
        }

        public TutorialController()
        {
            _items = new Queue<ITutorial>();
        }

        public void Add(ITutorial tutorial)
        {
            tutorial.Completed += OnTutorialComplete;
            _items.Enqueue(tutorial);
        }

        public void Run()
        {
            // On an empty queue, Next still raises Changed with a null Item before Run returns
            // without starting anything.
            var current = Next();

            if (current == null)
            {
                return;
            }

            current.Run();
        }

        private void OnTutorialComplete(TutorialArgs arg)
        {
            // Unhooks first so that a tutorial raising Completed again is not relayed twice.
            arg.Item.Completed -= OnTutorialComplete;

            if (Completed != null)
            {
                Completed.Invoke(arg);
            }
        }

        private ITutorial Next()
        {
            var res = _items.Count > 0 ? _items.Dequeue() : null;

            if (Changed != null)
            {
                Changed.Invoke(new TutorialArgs { Item = res });
            }

            return res;
        }
    }
}
