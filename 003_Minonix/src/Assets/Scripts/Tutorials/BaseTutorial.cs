/*
 * A tutorial runs a list of steps through a TutorialStepController and reports when it has
 * finished. Run turns on the app's tutorial mode and builds a new controller. It then adds the
 * serialized steps in order, calls the OnStart hook and starts the controller. When the controller
 * completes, tutorial mode is turned off, OnComplete runs and Completed is raised. OnDestroy
 * detaches the same handlers and clears the controller.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
    public class BaseTutorial : View, ITutorial
    {
        [SerializeField]
        protected bool _isSavePoint;

        [SerializeField]
        protected string _identificator;

        [HideInInspector]
        public List<TutorialStepItem> Items = new List<TutorialStepItem>();

        private TutorialStepController _stepController;

        public event TutorialChangedHandler Completed;
        public event TutorialStepHandler StepChanged;
        public event TutorialStepHandler StepCompleted;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Run was never called, so there are no handlers to remove.
            if (_stepController == null)
            {
                return;
            }

            _stepController.Completed -= OnTutorialComplete;

            if (StepChanged != null)
            {
                _stepController.StepChanged -= StepChanged;
            }

            if (StepCompleted != null)
            {
                _stepController.StepCompleted -= StepCompleted;
            }

            _stepController.Clear();
        }

        private void Initialize()
        {
            _stepController = new TutorialStepController();
            _stepController.Completed += OnTutorialComplete;

            // The delegate's current value is added to the controller, so only handlers subscribed
            // before Run receive step events.
            if (StepChanged != null)
            {
                _stepController.StepChanged += StepChanged;
            }

            if (StepCompleted != null)
            {
                _stepController.StepCompleted += StepCompleted;
            }

            var step = 0;

            foreach (var item in Items)
            {
                // The first step gets a null id, and later steps get the identificator plus their
                // index. For example, "intro" gives null, "intro:1", "intro:2".
                item.Item.TutorialId = step == 0 ? null : _identificator + ":" + step;
                _stepController.Add(item.Item);
                step++;
            }
        }

        private void OnTutorialComplete(TutorialArgs args)
        {
            App.Instance.IsTutorialMode = false;
            OnComplete();

            if (Completed != null)
            {
                // Completed in the args is set to the save-point flag, and only when someone is
                // listening.
                args.Completed = _isSavePoint;
                args.Item = this;
                Completed(args);
            }
        }

        /// <summary>
        /// Tutorial mode is set before the steps start, and OnStart runs before the controller
        /// starts its first step.
        /// </summary>
        public virtual void Run(System.Action action = null)
        {
            App.Instance.IsTutorialMode = true;
            Initialize();
            OnStart(action);
            _stepController.Run(action);
        }

        protected virtual void OnStart(System.Action action = null)
        {
        }

        protected virtual void OnComplete()
        {
        }

        /// <summary>
        /// Wraps each step so the list can be serialized in the inspector.
        /// </summary>
        [System.Serializable]
        public class TutorialStepItem
        {
            public BaseTutorialStep Item;
        }
    }
}
