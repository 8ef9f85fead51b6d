/*
 * Sidebar page that hosts the events list. While enabled it shows either an empty label, when no
 * event is both running and uncompleted, or the list. It forwards item clicks as collect signals
 * and rebuilds the list whenever the update-content signal fires.
 */
namespace Minonix.Client.Gui.Views.SideBar.Events
{
    using System;
    using Minonix.Client.Core;
    using UnityEngine;

    /// <summary>
    /// Event screen view.
    /// </summary>
    public class EventsScreenView : SidebarContentView
    {
        #region PrivateFields

        [SerializeField]
        private EventsCollectionView _eventsCollectionView;

        #endregion

        #region MonoBehaviourMethod

        protected override void Awake()
        {
            base.Awake();

            // Passed in Awake so the list holds the signal before OnEnable starts the first fill.
            _eventsCollectionView.UpdateContentSignal = UpdateContentSignal;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            HeaderText.UpdateValue("events_title");
            _eventsCollectionView.gameObject.SetActive(true);
            if (GetActiveEventsCount() == 0)
            {
                _eventsCollectionView.Clear(false);
                SetEmptyLabel("events_description");
            }
            else
            {
                SetTitle("events_title");
                _eventsCollectionView.Enable();
            }
            // These subscriptions are added on every enable and removed in OnDisable, which keeps
            // exactly one of each while the page is visible.
            _eventsCollectionView.ItemClicked += EventsCollectionViewOnItemClicked;
            UpdateContentSignal.AddListener(UpdateContent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            UpdateContentSignal.RemoveListener(UpdateContent);
            _eventsCollectionView.ItemClicked -= EventsCollectionViewOnItemClicked;
            _eventsCollectionView.gameObject.SetActive(false);
        }
        #endregion

        #region PublicMethod

        /// <summary>
        /// Request the reward of the clicked event.
        /// </summary>
        /// <param name="eventsView">Clicked event view.</param>
        private void EventsCollectionViewOnItemClicked(EventsView eventsView)
        {
            // EventScreenMediator picks this up and asks the data service for this event goal's
            // reward.
            CollectRewardSignal.Dispatch(eventsView.EventInstanceId, eventsView.GoalId);
        }

        public override void UpdateContent()
        {
            _eventsCollectionView.Enable();
        }

        public override string GetTitle()
        {
            return "EventsScreenView";
        }
        #endregion

        #region PrivateMethod

        /// <summary>
        /// Calculate amount of active events.
        /// </summary>
        /// <returns>Amount of active events.</returns>
        private int GetActiveEventsCount()
        {
            // Uses the same inclusive window and completion check as
            // EventsCollectionView.FillAsync, with the comparisons written the other way round. An
            // event ending at 200 still counts at time 200, but not at 201.
            var count = 0;
            var currentTime = App.CurrentTime;
            foreach (var heroesEvent in App.HeroesEvents)
            {
                if (heroesEvent.StartDate > currentTime || heroesEvent.EndDate < currentTime || App.UserInfo.CompletedEvents.IndexOf(heroesEvent.InstanceId) != -1)
                {
                    continue;
                }
                count++;
            }
            return count;
        }

        #endregion

    }
}
