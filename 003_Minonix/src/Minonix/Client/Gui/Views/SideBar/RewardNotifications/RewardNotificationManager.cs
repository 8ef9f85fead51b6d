/*
 * Queues pending reward notifications and turns them into popup views, one at a time. Callers add
 * entries keyed by an id and a sidebar type, and each Show call takes one entry, builds a
 * CollectRewardVO from it, hands it to ViewManager and removes it. ShowTutorialNotification
 * prefers a queued AchievementGoal entry, then falls back to scanning the achievements for one
 * that is completed but not claimed. The queue lives in one shared instance reached through
 * Instance.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Common.Types;

namespace Minonix.Client.Gui.Views.SideBar.RewardNotifications
{
    public class RewardNotificationManager
    {
        private static RewardNotificationManager _instance;

        /// <summary>
        /// Keys take the form id + "_" + type, so the same id can be queued once per type, and a
        /// repeat add of the same pair is ignored.
        /// </summary>
        private readonly Dictionary<string, SidebarTypes> _rewardsQueque = new Dictionary<string, SidebarTypes>();

        public RewardNotificationManager(){}

        public static RewardNotificationManager Instance
        {
            get
            {
                // The instance is created on first access and reused after that.
                return _instance ?? (_instance = new RewardNotificationManager());
            }
        }

        public void AddToQueque(SidebarTypes type, int id)
        {
            // For example, id 7 with FullJourney gives the key "7_FullJourney".
            if (_rewardsQueque.ContainsKey(id + "_" + type) == false)
            {
                _rewardsQueque.Add(id + "_" + type, type);
            }
        }

        public void AddToQueque(SidebarTypes type, string id)
        {
            if (_rewardsQueque.ContainsKey(id + "_" + type) == false)
            {
                _rewardsQueque.Add(id + "_" + type, type);
            }
        }

        public void Show()
        {
            // Only one entry is shown per call: the loop breaks after the first, so the entry is
            // removed just before the enumeration ends.
            if (_rewardsQueque.Count > 0)
            {
                foreach (KeyValuePair<string, SidebarTypes> value in _rewardsQueque)
                {
                    string view = string.Empty;
                    var vo = new CollectRewardVO();
                    if (value.Value == SidebarTypes.FullJourney)
                    {
                        view = "CollectRewardPopup";
                        vo.Type = value.Value;
                        // The id is the text before the first underscore, so "7_FullJourney"
                        // yields 7.
                        vo.IntId = int.Parse(value.Key.Split('_')[0]);
                    }
                    else if(value.Value == SidebarTypes.FullEvents)
                    {
                        view = "CollectRewardPopup";
                        vo.Type = value.Value;
                        // FullEvents entries keep the id as text instead of parsing it to an int.
                        vo.StringId = value.Key.Split('_')[0];
                    }
                    else
                    {
                        view = "RewardNotification";
                        vo.Type = value.Value;
                        vo.IntId = int.Parse(value.Key.Split('_')[0]);
                    }
                    ViewManager.Instance.AddView(view, vo);

                    _rewardsQueque.Remove(value.Key);
                    break;
                }
            }
        }

        public bool ShowTutorialNotification()
        {
            if (_rewardsQueque.Count > 0)
            {
                foreach (KeyValuePair<string, SidebarTypes> value in _rewardsQueque)
                {
                    if (value.Value == SidebarTypes.AchievementGoal)
                    {
                        ShowTutorialReward(value.Key, value.Value);
                        return true;
                    }
                }
            }

            // No queued AchievementGoal was found, so this looks for an achievement of the
            // CompleteAchievement trigger type whose user status is present and not Claimed.
            foreach (HeroesAchievement gameAchievement in App.Achievements)
            {
                if (gameAchievement.Trigger.TriggerType == GoalTriggerType.CompleteAchievement)
                {
                    GoalStatusType type;
                    if (App.UserInfo.CompletedAchievements.TryGetValue(gameAchievement.Id, out type) && type != GoalStatusType.Claimed)
                    {
                        ShowTutorialReward(gameAchievement.Id, SidebarTypes.AchievementGoal);
                        return true;
                    }
                }
            }

            return false;
        }

        private void ShowTutorialReward(string key, SidebarTypes sidebarType)
        {
            var vo = new CollectRewardVO();
            if (sidebarType == SidebarTypes.AchievementGoal)
            {
                vo.Type = sidebarType;
                vo.IntId = int.Parse(key.Split('_')[0]);
                vo.IsTutorial = true;
            }

            ViewManager.Instance.AddView("RewardNotification", vo);
            // The notification came from the queue, so its key is removed to keep it from being
            // shown twice.
            _rewardsQueque.Remove(key);
        }

        /// <summary>
        /// Used for achievements found outside the queue, so nothing is removed here.
        /// </summary>
        private void ShowTutorialReward(int key, SidebarTypes sidebarType)
        {
            var vo = new CollectRewardVO();
            if (sidebarType == SidebarTypes.AchievementGoal)
            {
                vo.Type = sidebarType;
                vo.IntId = key;
                vo.IsTutorial = true;
            }

            ViewManager.Instance.AddView("RewardNotification", vo);
        }

        /// <summary>
        /// Number of notifications still waiting to be shown.
        /// </summary>
        public int RewardsCount
        {
            get
            {
                return _rewardsQueque.Count;
            }
        }
    }
}
