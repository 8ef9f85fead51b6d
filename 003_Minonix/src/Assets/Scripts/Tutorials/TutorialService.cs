using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Scripts.Common;

namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// Holds the configured tutorials, queues only those whose group the user has not completed,
    /// and reports finished ones to the server.
    /// </summary>
    public class TutorialService : View
    {
        [Serializable]
        public class TutorialServiceItem
        {
            public BaseTutorial Item;
            public TutorialGroup Group;
        }

        public TutorialGroup CurrentSpecificTutorialGroup { get; set; }        

        private TutorialController _controller;
        public List<TutorialServiceItem> Items = new List<TutorialServiceItem>();

        [UsedImplicitly]
        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public TutorialCompletedSignal TutorialCompletedSignal { get; set; }

        protected override void Awake()
        {
            base.Awake();

            _controller = new TutorialController();
        }        

        internal event Action OnCanStart;

        protected override void Start()
        {
            base.Start();

            _controller.Completed += OnTutorialComplete;
            _controller.Changed += OnTutorialChanged;
            
            // Items keep their list order in the queue; an item whose group is in the completed
            // list is skipped.
            var completedTutorials = App.UserInfo.CompletedTutorials;
            foreach (var tutorialServiceItem in Items)
            {                
                if (!completedTutorials.Contains(tutorialServiceItem.Group))
                {
                    _controller.Add(tutorialServiceItem.Item);
                }
            }

            // Raised after the queue is filled, so handlers see the final TutorialsCount and can
            // call RunTutorial.
            if (OnCanStart != null)
                OnCanStart();
        }

        private void OnTutorialChanged(TutorialArgs args)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_controller != null)
            {
                _controller.Completed -= OnTutorialComplete;
                _controller.Changed -= OnTutorialChanged;
            }
        }
        
        public int TutorialsCount
        {
            get { return _controller.TutorialItemsCount; }
        }

        public void AddNew(TutorialServiceItem item)
        {
            Items.Add(item);
        }

        public void RunTutorial()
        {
            _controller.Run();
        }

        private void OnTutorialComplete(TutorialArgs args)
        {
            // Only completed tutorials are sent to the server. The reply is not awaited: the next
            // queued tutorial starts at once.
            if (args.Completed)
            {
                var tutorialServiceItem = Items.Find((t) => t.Item.Equals(args.Item));
                TutorialProxy.UpdateTutorial(
                    tutorialServiceItem.Group,
                    succeed =>
                        {
                            // Only a successful update of EnterToFirstBattle also completes the
                            // base tutorial. TutorialCompletedSignal is dispatched only when that
                            // call succeeds; a failure is just logged as a warning.
                            if (succeed && tutorialServiceItem.Group == TutorialGroup.EnterToFirstBattle)
                            {
                                TutorialProxy.CompleteBaseTutorial(
                                    () =>
                                    {
                                        LogService.Log(
                                            this,
                                            LogType.Tutorial,
                                            "Tutorial complete succeed");

                                        TutorialCompletedSignal.Dispatch();
                                    },
                                    () => LogService.Warning(this, LogType.Tutorial, "Tutorial complete failed"));
                            }
                        });

                _controller.Run();
            }
        }

        /// <summary>
        /// Only the first item with a matching group is used. With no match, nothing runs and
        /// CurrentSpecificTutorialGroup keeps its old value.
        /// </summary>
        public void RunTutorial(TutorialGroup tutorialGroup)
        {
            foreach (var tutorialServiceItem in Items)
            {
                if (tutorialGroup == tutorialServiceItem.Group)
                {
                    CurrentSpecificTutorialGroup = tutorialGroup;
                    // Start queued each group not completed by then, and its completion is heard
                    // already; adding it again would run it twice and report its completion twice.
                    if (App.UserInfo.IsTutorialComplete(tutorialGroup))
                    {
                        _controller.Add(tutorialServiceItem.Item);
                    }
                    tutorialServiceItem.Item.Run();
                    break;
                }
            }
        }
    }
}
