/*
 * Shows the goals of one event, hiding each goal that an earlier, uncompleted goal has yet to
 * open. Init stores the goals and event id and fills at once if the object is active; otherwise
 * OnEnable fills later. Items are created five per frame in a coroutine.
 */
namespace Minonix.Client.Gui.Views.SideBar.Events
{
    using System.Collections;
    using System.Collections.Generic;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using UnityEngine;

    /// <summary>
    /// Container for goals of the event.
    /// </summary>
    public class EventsGoalsCollectionView : BaseScrollView<EventsGoalItemView>
    {
        private List<HeroesGoal> _goals;
        private bool _inited;
        private bool _filled;
        private string _eventId;

        public void Init(List<HeroesGoal> goals, string eventId)
        {
            StopAllCoroutines();
            _goals = goals;
            _eventId = eventId;
            _inited = true;
            _filled = false;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        private void OnEnable()
        {
            // This also refills when a previous fill was cut short, since deactivation stops the
            // coroutine before _filled is set.
            if (_inited && !_filled)
            {
                Fill();
            }
        }

        /// <summary>
        /// Fill collection.
        /// </summary>
        private void Fill()
        {
            Clear(true);
            StopAllCoroutines();
            StartCoroutine(FillAsync());
        }

        /// <summary>
        /// Async fill collection.
        /// </summary>
        private IEnumerator FillAsync()
        {
            var count = 0;
            var dict = new Dictionary<int, bool>();
            foreach (var goal in _goals)
            {
                // Records that the goal with id OpenedGoalId is open only if this goal is
                // completed. Non-zero OpenedGoalId values must be distinct, since Dictionary.Add
                // throws on a repeated key.
                if (goal.OpenedGoalId != 0)
                {
                    dict.Add(goal.OpenedGoalId, App.UserInfo.CompletedEventsGoals.ContainsKey(goal.Id));
                }
                var isOpen = true;
                // A goal is skipped only when an earlier goal marked it closed. Example: goal 1
                // opens goal 2, and goal 1 is not completed, so goal 2 is hidden; had goal 2 come
                // first in the list, it would show.
                if (dict.TryGetValue(goal.Id, out isOpen) && !isOpen)
                {
                    continue;
                }
                var goalItem = CreateItemInstance();
                goalItem.Init(goal, _eventId);
                AddItem(goalItem);
                count++;
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }
            _filled = true;
        }

        public override void AddItem(EventsGoalItemView item)
        {
            base.AddItem(item);
            item.gameObject.SetLayerRecursively(5);
        }
    }
}
