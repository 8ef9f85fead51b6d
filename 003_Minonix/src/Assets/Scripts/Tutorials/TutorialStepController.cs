using System;
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using strange.extensions.injector.api;

namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// Runs queued steps one at a time; each step's completion starts the next one.
    /// </summary>
    internal class TutorialStepController : ITutorial
    {
        private readonly Queue<ITutorialStep> _items;

        public TutorialStepController()
        {            
            _items = new Queue<ITutorialStep>();
        }
                
        public event TutorialChangedHandler Completed;
        public event TutorialStepHandler StepChanged;
        public event TutorialStepHandler StepCompleted;

        public void Add(ITutorialStep item)
        {
            // The handler is detached again when the step reports completion, or by Clear while
            // the step is still queued.
            item.Completed += OnTutorialStepComplete;
            _items.Enqueue(item);
        }

        public void Clear()
        {
            // Clear only detaches queued steps; a step already dequeued keeps its handler.
            foreach (var tutorialStep in _items)
            {
                tutorialStep.Completed -= OnTutorialStepComplete;
            }

            _items.Clear();
        }
        
        private void OnTutorialStepComplete(TutorialStepArgs args)
        {
            // The signal is resolved from the GUI context on every completion, so GuiBootstrap
            // must be set up before any step finishes.
            var context = GuiBootstrap.Instance.GuiContext;
            var injectionBinder = (ICrossContextInjectionBinder)context.injectionBinder;
            var sendStatisticEventSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();

            if (args.Item.TutorialId != null)
            {                
                sendStatisticEventSignal.Dispatch(StatisticsEventType.TutorialPass, new object[] { args.Item.TutorialId });
            }
            
            args.Item.Completed -= OnTutorialStepComplete;

            if (StepCompleted != null)
            {
                StepCompleted(args);
            }

            // Next dequeues before Completed is checked, so when a step reports false the
            // following step is removed without running.
            var next = Next();
            if (next == null || args.Completed == false)
            {
                // Completed is raised only once that dequeue has left the queue empty.
                if (_items.Count == 0)
                {
                    if (Completed != null)
                    {
                        Completed(new TutorialArgs());
                    }
                }
            }
            else
            {
                if (next.TutorialId != null)
                {
                    sendStatisticEventSignal.Dispatch(StatisticsEventType.TutorialStep, new object[]{next.TutorialId});
                }

                next.Run();
            }
        }

        /// <summary>
        /// Starts the first queued step without sending a TutorialStep statistic; an empty queue
        /// does nothing.
        /// </summary>
        public void Run(Action action = null)
        {
            var tutorialStep = Next();
            if (tutorialStep == null)
            {
                return;
            }

            tutorialStep.Run();
        }

        private ITutorialStep Next()
        {
            // An empty queue gives null, and StepChanged is still raised with a null Item.
            var item = _items.Count > 0 ? _items.Dequeue() : null;

            if (StepChanged != null)
            {   
                StepChanged(new TutorialStepArgs
                {
                    Item = item
                });
            }

            return item;
        }
    }   
}
