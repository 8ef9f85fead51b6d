/*
 * Fills a scroll list with one EventsView per event in App.HeroesEvents that is running now and
 * not yet completed by the user. Enable is the entry point: the first call fills only while
 * active, and later calls clear and rebuild. Views are added five per frame in a coroutine, and
 * each gets the update-content signal set on this list.
 */
namespace Minonix.Client.Gui.Views.SideBar.Events
{
    using System;
    using System.Collections;
    using Minonix.Client.Core;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using strange.extensions.signal.impl;
    using UnityEngine;

    /// <summary>
    /// Container for events view.
    /// </summary>
    public class EventsCollectionView : BaseScrollView<EventsView>
    {
        private bool _inited;
        private bool _filled;
        private Signal _updateContentSignal;

        /// <summary>
        /// Only the first non-null value is kept. EventsScreenView sets it in Awake, before any
        /// fill hands it to the views.
        /// </summary>
        internal Signal UpdateContentSignal
        {
            get { return _updateContentSignal; }
            set { _updateContentSignal = _updateContentSignal ?? value; }
        }

        private void Init()
        {
            StopAllCoroutines();
            _inited = true;
            _filled = false;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        public void Enable()
        {
            if (!_inited)
            {
                Init();
            }
            else
            {
                Fill();
            }
        }

        /// <summary>
        /// Fill items.
        /// </summary>
        private void Fill()
        {
            Clear(true);
            StopAllCoroutines();
            StartCoroutine(FillAsync());
            _scrollableArea.UpdateVisibleAreaFromCollider();
        }

        /// <summary>
        /// Async fill items.
        /// </summary>
        private IEnumerator FillAsync()
        {
            var count = 0;
            var currTime = App.CurrentTime;
            foreach (var heroesEvent in App.HeroesEvents)
            {
                // The window is inclusive at both ends: with StartDate 100 and EndDate 200, an
                // event shows at times 100 through 200. This filter must match
                // GetActiveEventsCount in EventsScreenView, which decides whether the list or the
                // empty label appears.
                if (currTime < heroesEvent.StartDate || currTime > heroesEvent.EndDate || App.UserInfo.CompletedEvents.IndexOf(heroesEvent.InstanceId) != -1)
                {
                    continue;
                }
                var eventView = CreateItemInstance();
                eventView.Init(heroesEvent);
                eventView.OnUpdateContentSignal = UpdateContentSignal;
                AddItem(eventView);
                count++;
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }
            _filled = true;
        }

        public override void AddItem(EventsView item)
        {
            base.AddItem(item);
            item.gameObject.SetLayerRecursively(5);
        }
    }
}
