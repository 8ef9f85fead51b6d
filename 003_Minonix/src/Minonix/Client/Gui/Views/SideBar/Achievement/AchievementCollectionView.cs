/*
 * Fills a scroll list with one AchievementGoalItemView per entry of App.Achievements. Enable is
 * the entry point: the first call keeps the list and fills only if the object is active in the
 * hierarchy, and each later call clears and rebuilds. Items are created in a coroutine, five per
 * frame, and each gets the collect signal set on this view. A collect click therefore travels from
 * the item through that signal to whoever supplied it.
 */
namespace Minonix.Client.Gui.Views.SideBar.Achievement
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using strange.extensions.signal.impl;
    using UnityEngine;

    /// <summary>
    /// Contains all current achievements.
    /// </summary>
    public class AchievementCollectionView : BaseScrollView<AchievementGoalItemView>
    {
        private List<HeroesAchievement> _achievements;
        private bool _inited;
        private bool _filled;
        private Signal<string, int> _onRewardCollectSiganl;

        /// <summary>
        /// Only the first non-null value is kept and later assignments are ignored, so the signal
        /// must be set before FillAsync copies it into the items.
        /// </summary>
        internal Signal<string, int> OnRewardCollectSiganl
        {
            get { return _onRewardCollectSiganl; }
            set { _onRewardCollectSiganl = _onRewardCollectSiganl ?? value; }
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
        /// Initialize achievement component and fill him.
        /// </summary>
        private void Init()
        {
            StopAllCoroutines();
            // The list reference is taken once, on the first Enable, and every later Fill iterates
            // that same reference.
            _achievements = App.Achievements;
            _inited = true;
            _filled = false;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        /// <summary>
        /// Fill achievement collection.
        /// </summary>
        private void Fill()
        {
            Clear(true);
            StopAllCoroutines();
            StartCoroutine(FillAsync());
            // This runs after the first batch of up to five items is added, because StartCoroutine
            // executes FillAsync synchronously up to its first yield; later batches arrive after
            // this call.
            _scrollableArea.UpdateVisibleAreaFromCollider();
        }

        /// <summary>
        /// Async filling achievement collection.
        /// </summary>
        private IEnumerator FillAsync()
        {
            var count = 0;
            foreach (var achieve in _achievements)
            {
                var achievementGoalItemView = CreateItemInstance();
                achievementGoalItemView.Init(achieve);
                achievementGoalItemView.OnRewardCollectClick = OnRewardCollectSiganl;
                AddItem(achievementGoalItemView);
                count++;
                // With 12 achievements the loop adds 5, waits a frame, adds 5, waits, then adds
                // the last 2.
                if (count >= 5)
                {
                    count = 0;
                    yield return new WaitForEndOfFrame();
                }
            }
            _filled = true;
        }

        public override void AddItem(AchievementGoalItemView item)
        {
            base.AddItem(item);
            item.gameObject.SetLayerRecursively(5);
        }

        private void SortAchievements()
        {
            Comparison<HeroesAchievement> comparison = (u1, u2) =>
            {
                if (App.UserInfo.CompletedAchievements.ContainsKey(u1.Id))
                {
                    return 1; // Greater
                }
                return 0;
            };

            _achievements.Sort(comparison);
        }
    }
}
