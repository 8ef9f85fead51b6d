/*
 * Builds the sidebar journey list and the goal list inside each journey. JourneyCollectionView
 * creates one JourneyView per journey the user has not completed. JourneyGoalsCollectionView
 * creates one JourneyGoalItemView per goal and hides a goal unlocked by another goal until that
 * goal is completed. Both collections clear, then rebuild in a coroutine that waits for the end of
 * a frame after each batch (5 journeys, 15 goals), and set _filled only when the loop finishes.
 * JourneyGoalItemView sets its own completed and collect state from the user's completed journey
 * goals.
 */
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Views.SideBar.Journey
{
	public class JourneyCollectionView : BaseScrollView<JourneyView>
    {
        /// <summary>
        /// _inited records that Init ran; _filled is set only when FillAsync runs to its end.
        /// </summary>
        private bool _inited;
        private bool _filled;

        #region In game control
        
        void Init()
        {
            StopAllCoroutines ();
            this._inited = true;
            this._filled = false;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        /// <summary>
        /// The first call initialises and fills only if the object is active; every later call
        /// clears and rebuilds the whole list.
        /// </summary>
        public void Enable()
        {
            if (!this._inited)
            {
                Init();
            }
            else
            {
                Fill ();
            }
        }
        private void Fill()
        {
            Clear(true);

            StopAllCoroutines ();
            StartCoroutine(FillAsync());
            // StartCoroutine runs FillAsync up to its first yield, so at this point at most the
            // first five journeys have been added.
            _scrollableArea.UpdateVisibleAreaFromCollider();
        }
        #endregion

        System.Collections.IEnumerator FillAsync()
        {
            int count = 0;

            foreach (var journey in App.Journeys)
            {
                bool sholdAddJourney = true;

                // Linear scan of the completed journey ids for each journey.
                foreach (var completedJourneyId in App.UserInfo.CompletedJourneys)
                {
                    if (journey.Id == completedJourneyId)
                    {
                        sholdAddJourney = false;
                        break;
                    }
                }

                if (!sholdAddJourney)
                {
                    continue;
                }

                JourneyView journeyView = CreateItemInstance();
                journeyView.Init(journey);

                this.AddItem(journeyView);

                count ++;
                // With 12 uncompleted journeys, items are added 5, 5, then 2 over three frames.
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            this._filled = true;
        }

        public override void AddItem(JourneyView item)
        {
            base.AddItem(item);
            // Puts the item and all its children on layer 5.
            item.gameObject.SetLayerRecursively(5);
        }
    }


    public class JourneyGoalItemView : BaseGoalItem
    {
        public void Init(HeroesGoal goal)
        {
            this.Goal = goal;

            _sidebarGoalItemViewSettings.DescriptionText.UpdateValue("goal_" + Goal.Id + "_name");

            _sidebarGoalItemViewSettings.TaskIcon.SetSprite(GetTaskIconName());

            SetRewardIcon();

            // A goal found in CompletedJourneyGoals shows as completed: a value of 0 leaves the
            // collect button enabled, and any other value shows the collected state.
            foreach (var completedJourneyGoal in App.UserInfo.CompletedJourneyGoals)
            {
                if (goal.Id == completedJourneyGoal.Key)
                {
                    SetTaskCounts(true);
                
                    if (completedJourneyGoal.Value == 0)
                    {
                        EnableCollectBtn();
                    }
                    else
                    {
                        SetCollectedState();
                    }

                    return;
                }
            }

            SetTaskCounts(false);

            DisableCollectBtn();
        }

        protected override void CollectButtonClickHandler()
        {
            // The collected state and the click are applied only in the animation's completion
            // callback.
            PlayAnimation(() =>
            {
                SetCollectedState();
                OnClick();
            });
        }
    }

    public class JourneyGoalsCollectionView : BaseScrollView<JourneyGoalItemView>
    {
        private bool _inited;
        private bool _filled;

        private List<HeroesGoal> _goals;

        #region In game control

        /// <summary>
        /// Stops any running fill and stores the goals, then fills only if the object is active;
        /// otherwise OnEnable fills when it is activated.
        /// </summary>
        public void Init(List<HeroesGoal> goals)
        {
            this.StopAllCoroutines();

            _goals = goals;

            this._inited = true;
            this._filled = false;

            if (gameObject.activeInHierarchy)
            {
                this.Fill();
            }
        }

        void OnEnable()
        {
            // Refills when a fill never finished, e.g. when the object was deactivated mid-fill,
            // which stops its coroutines.
            if (this._inited && !this._filled)
            {
                this.Fill();
            }
        }

        private void Fill()
        {
            this.Clear(true);

            StopAllCoroutines();
            StartCoroutine(FillAsync());
        }

        #endregion

        System.Collections.IEnumerator FillAsync()
        {
            int count = 0;

            var openedGoals = new Dictionary<int, bool>();

            foreach (var goal in _goals)
            {
                // A goal with an OpenedGoalId records whether it is itself completed, keyed by the
                // goal it unlocks. The unlocking goal must come earlier in the list to hide the
                // later one. Two goals with the same OpenedGoalId make Add throw.
                if (goal.OpenedGoalId != 0)
                {
                    openedGoals.Add(goal.OpenedGoalId, App.UserInfo.CompletedJourneyGoals.ContainsKey(goal.Id));
                }

                bool isOpened;
                // Example: goal 1 has OpenedGoalId 2 and is not completed, so goal 2 maps to false
                // and is skipped; goals that no earlier goal unlocks are always shown.
                if (openedGoals.TryGetValue(goal.Id, out isOpened) && !isOpened)
                {
                    continue;
                }

                JourneyGoalItemView goalItem = CreateItemInstance();
                goalItem.Init(goal);
                this.AddItem(goalItem);

                count++;

                if (count >= 15)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            this._filled = true;
        }

        public override void AddItem(JourneyGoalItemView item)
        {
            base.AddItem(item);

            item.gameObject.SetLayerRecursively(5);
        }
    }
}
