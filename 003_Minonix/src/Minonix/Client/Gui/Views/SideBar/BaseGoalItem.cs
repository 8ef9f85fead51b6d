/*
 * Shared base for sidebar goal and achievement rows, driving a row built from the inspector
 * references grouped in SidebarGoalItemViewSettings. Subclasses set the reward icon and count, the
 * task icon and the counters. They then put the row in one of three states: claimable
 * (EnableCollectBtn), in progress (DisableCollectBtn) or collected (SetCollectedState). A collect
 * click reaches the overridable CollectButtonClickHandler, which subclasses route through
 * PlayAnimation so the optional reward animation finishes before the row changes state. The Goal
 * property feeds the base reward, icon and counter methods.
 */
namespace Minonix.Client.Gui.Views.SideBar
{
    using System;
    using Common;
    using Common.Models;
    using Minonix.Common.Types;
    using Gui.Widgets.tk2d.ScrollView;
    using HeroesOfPuzzleStone;
    using SmartLocalization.Editor;
    using UnityEngine;
    using UnityEngine.UI;
    using Animation;

    /// <summary>
    /// Base achievement/goal component.
    /// </summary>
    public class BaseGoalItem : BaseScrollViewItem
    {
        /// <summary>
        /// Inspector-assigned references for one row. The object references are dereferenced
        /// without null checks, so each one must be assigned in the prefab.
        /// </summary>
        [Serializable]
        protected class SidebarGoalItemViewSettings
        {
            public LocalizedText DescriptionText;

            [Header("Background")]
            public GameObject LinesGameObject;
            public tk2dBaseSprite ProgressBackground;
            public tk2dBaseSprite ItemBackground;

            [Header("Progress")]
            public Text DoneTaskCount;
            public Text TaskCount;
            public Text Delimetr;
            public tk2dSprite TaskIcon;

            [Header("Reward Icon")]
            public tk2dSprite RewardIcon;
            public tk2dSprite RewardMainIcon;

            [Header("Collect Button")]
            public tk2dUIItem CollectButton;
            public Text CollectBtnText;

            [Header("Collected Reward Info")]
            public GameObject CollectedRewardInfo;
            public Text RewardCompleteText;
            /// <summary>
            /// Background tints: the complete colour is used for claimable and collected rows, and
            /// the incomplete colour for the item background of rows in progress. Both default to
            /// white.
            /// </summary>
            public Color IncompleteBackgroundColor = Color.white;
            public Color CompleteBackgroundColor = Color.white;
        }

        [SerializeField]
        protected SidebarGoalItemViewSettings _sidebarGoalItemViewSettings;

        /// <summary>
        /// The number shown on the collect button and in the collected info. SetRewardIcon sets it
        /// and SwitchContentActivity reads it.
        /// </summary>
        protected int RewardCount;
        protected RewardAnimation RewardAnimation;
        /// <summary>
        /// A value of -1 means no reward animation. Only the coin and gem branches of SetRewardIcon
        /// change it, and PlayAnimation loads nothing while it stays -1.
        /// </summary>
        protected int RewardAnimationType = -1;

        /// <summary>
        /// Read by the base SetRewardIcon, GetTaskIconName and SetTaskCounts, so it must be set
        /// before any of them runs.
        /// </summary>
        public HeroesGoal Goal { get; set; }

        /// <summary>
        /// EnableCollectBtn attaches this to the collect button; the base version only logs.
        /// </summary>
        protected virtual void CollectButtonClickHandler()
        {
            Debug.Log("CollectButtonClickHandler is not overrided");
        }

        /// <summary>
        /// Get icon for common goal.
        /// Different event goals have different icons.
        /// Events goals trough as common by default.
        /// </summary>
        protected virtual void SetTaskIcon()
        {
            _sidebarGoalItemViewSettings.TaskIcon.SetSprite(GetTaskIconName());
        }

        /// <summary>
        /// Set reward icon sprite.
        /// </summary>
        protected virtual void SetRewardIcon()
        {
            // The first non-empty reward wins, in the order units, spells, coins, gems, xp. For
            // example, a goal with 2 spells and 100 coins shows the deck icon with count 2 and
            // leaves RewardAnimationType at -1, so no animation plays. With no reward at all, the
            // icon and RewardCount keep their previous values.
            if (Goal.Units != null && Goal.Units.Count > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_guard");
                RewardCount = Goal.Units.Count;
                return;
            }
            if (Goal.Spells != null && Goal.Spells.Count > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_deck");
                RewardCount = Goal.Spells.Count;
                return;
            }
            if (Goal.Coins > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_coin_single");
                RewardCount = Goal.Coins;
                RewardAnimationType = RewardAnimation.CoinType;
                return;
            }
            if (Goal.Gems > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_cristal");
                RewardCount = Goal.Gems;
                RewardAnimationType = RewardAnimation.GemType;
                return;
            }
            if (Goal.Xp > 0)
            {
                // Xp rewards reuse the unit icon and set no animation type.
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_guard");
                RewardCount = Goal.Xp;
            }
        }

        /// <summary>
        /// Claimable state: shows the button and main reward icon, tints both backgrounds with the
        /// complete colour, hides the lines and attaches the click handler. Each call adds one
        /// subscription and each removal below takes one away. Removing a handler that is not
        /// attached does nothing.
        /// </summary>
        protected void EnableCollectBtn()
        {
            SwitchContentActivity(false);

            _sidebarGoalItemViewSettings.ItemBackground.color = _sidebarGoalItemViewSettings.CompleteBackgroundColor;
            _sidebarGoalItemViewSettings.ProgressBackground.color = _sidebarGoalItemViewSettings.CompleteBackgroundColor;

            _sidebarGoalItemViewSettings.CollectButton.OnClick += CollectButtonClickHandler;
            _sidebarGoalItemViewSettings.LinesGameObject.SetActive(false);
        }

        /// <summary>
        /// In-progress state: shows the counters and collected info, tints only the item
        /// background, and detaches the handler. The progress background and lines keep their
        /// current look.
        /// </summary>
        protected void DisableCollectBtn()
        {
            SwitchContentActivity(true);

            _sidebarGoalItemViewSettings.ItemBackground.color = _sidebarGoalItemViewSettings.IncompleteBackgroundColor;

            _sidebarGoalItemViewSettings.CollectButton.OnClick -= CollectButtonClickHandler;
        }

        /// <summary>
        /// Collected state: the same visible parts as in progress, but both backgrounds use the
        /// complete colour, the lines are hidden and the handler is detached, so the row cannot be
        /// claimed again.
        /// </summary>
        protected void SetCollectedState()
        {
            SwitchContentActivity(true);

            _sidebarGoalItemViewSettings.ItemBackground.color = _sidebarGoalItemViewSettings.CompleteBackgroundColor;
            _sidebarGoalItemViewSettings.ProgressBackground.color = _sidebarGoalItemViewSettings.CompleteBackgroundColor;

            _sidebarGoalItemViewSettings.CollectButton.OnClick -= CollectButtonClickHandler;
            _sidebarGoalItemViewSettings.LinesGameObject.SetActive(false);
        }

        /// <summary>
        /// Control GUI activity.
        /// </summary>
        /// <param name="flag">True shows the progress info, false shows the collect button.</param>
        protected virtual void SwitchContentActivity(bool flag)
        {
            // Exactly one group is visible. With flag false it is the button and main reward icon;
            // with flag true it is the collected info, task icon and the done, delimiter and total
            // counters.
            _sidebarGoalItemViewSettings.CollectButton.gameObject.SetActive(!flag);
            _sidebarGoalItemViewSettings.RewardMainIcon.gameObject.SetActive(!flag);

            _sidebarGoalItemViewSettings.CollectedRewardInfo.gameObject.SetActive(flag);
            _sidebarGoalItemViewSettings.TaskIcon.gameObject.SetActive(flag);
            _sidebarGoalItemViewSettings.DoneTaskCount.gameObject.SetActive(flag);
            _sidebarGoalItemViewSettings.Delimetr.gameObject.SetActive(flag);
            _sidebarGoalItemViewSettings.TaskCount.gameObject.SetActive(flag);

            // Both labels get RewardCount whatever the flag, so the reward must be set before any
            // state method runs.
            _sidebarGoalItemViewSettings.CollectBtnText.text = RewardCount.ToString();
            _sidebarGoalItemViewSettings.RewardCompleteText.text = RewardCount.ToString();
        }

        /// <summary>
        /// Return task icon name.
        /// </summary>
        /// <returns>Task icon name.</returns>
        protected string GetTaskIconName()
        {
            // Maps each trigger type to one of five icon names, with several types sharing an
            // icon. Types not listed, such as CollectAmulets, fall to the default
            // ReachChampionLevel.
            switch (Goal.Trigger.TriggerType)
            {
                case GoalTriggerType.CollectedSpells:
                case GoalTriggerType.CollectUniqueSpell:
                case GoalTriggerType.CollectSpellsWithAnyAmulets:
                case GoalTriggerType.WinPvPMatch:
                    return "CollectSpells";
                case GoalTriggerType.CollectedChampions:
                case GoalTriggerType.UnitBonusToughnessInMission:
                    return "CollectUnits";
                case GoalTriggerType.CompleteStory:
                case GoalTriggerType.ChooseSpellInMission:
                case GoalTriggerType.KillUnitsWithAnySpell:
                case GoalTriggerType.UseSpellWithElements:
                case GoalTriggerType.UseMultipleSpellsOfSameElementSpecificUnit:
                case GoalTriggerType.UseMultipleSpellsOfSameElementAnyUnit:
                case GoalTriggerType.SpellSwap:
                    return "CompleteMission";
                case GoalTriggerType.ArenaStats:
                case GoalTriggerType.MaxedOutHeroes:
                case GoalTriggerType.MaxedOutSpells:
                    return "UpgradeUnits";
                case GoalTriggerType.ChampionLevel:
                case GoalTriggerType.ReachRank:
                case GoalTriggerType.PlayerLevel:
                case GoalTriggerType.ReachChampionLevel:
                case GoalTriggerType.ReachLocation:
                    return "ReachChampionLevel";
                default:
                    return "ReachChampionLevel";
            }
        }

        protected void SetTaskCounts(bool isComplete)
        {
            // Single-step triggers show 0 of 1 or 1 of 1. Counted triggers show progress against
            // Trigger.Amount1: with Amount1 10 and CurrentAmount 3 the labels read 3 and 10, and
            // once complete they read 10 and 10. Trigger types not listed leave both labels
            // unchanged.
            switch (Goal.Trigger.TriggerType)
            {
                case GoalTriggerType.ReachLocation:
                case GoalTriggerType.CompleteStory:
                case GoalTriggerType.ReachChampionLevel:
                case GoalTriggerType.PlayerLevel:
                case GoalTriggerType.ReachRank:
                    _sidebarGoalItemViewSettings.DoneTaskCount.text = isComplete ? "1" : "0";
                    _sidebarGoalItemViewSettings.TaskCount.text = "1";                 
                    break;
                case GoalTriggerType.ChampionLevel:
                case GoalTriggerType.CollectUniqueSpell:
                case GoalTriggerType.WinPvPMatch:
                case GoalTriggerType.CollectedSpells:
                case GoalTriggerType.KillUnitsWithAnySpell:
                case GoalTriggerType.UseSpellWithElements:
                case GoalTriggerType.UseMultipleSpellsOfSameElementSpecificUnit:
                case GoalTriggerType.UseMultipleSpellsOfSameElementAnyUnit:
                case GoalTriggerType.UnitBonusToughnessInMission:
                case GoalTriggerType.MaxedOutHeroes:
                case GoalTriggerType.MaxedOutSpells:
                case GoalTriggerType.ArenaStats:
                case GoalTriggerType.CollectSpellsWithAnyAmulets:
                case GoalTriggerType.CollectedChampions:
                case GoalTriggerType.ChooseSpellInMission:
                case GoalTriggerType.SpellSwap:
                case GoalTriggerType.CollectAmulets:
                    string lblDoneTasks = string.Empty;
                    if (string.IsNullOrEmpty(Goal.CurrentAmount.ToString()) && !isComplete)
                    {
                        lblDoneTasks = "0";
                    }
                    else if (isComplete)
                    {
                        // A completed goal shows the full target, whatever CurrentAmount holds.
                        lblDoneTasks = Goal.Trigger.Amount1.ToString();
                    }
                    else
                    {
                        lblDoneTasks = Goal.CurrentAmount.ToString();
                    }

                    _sidebarGoalItemViewSettings.DoneTaskCount.text = lblDoneTasks;
                    _sidebarGoalItemViewSettings.TaskCount.text = Goal.Trigger.Amount1.ToString();
                    break;
            }
        }

        protected void RemoveClickListener()
        {
            _sidebarGoalItemViewSettings.CollectButton.OnClick -= CollectButtonClickHandler;
        }

        protected void PlayAnimation(Action onComplete)
        {
            // Disabling the button and detaching the handler first keeps a second click from
            // starting another claim while the animation loads or plays.
            _sidebarGoalItemViewSettings.CollectButton.enabled = false;
            _sidebarGoalItemViewSettings.CollectButton.OnClick -= CollectButtonClickHandler;
            
            if (RewardAnimationType != -1)
            {
                // The animation prefab is loaded through the asset bundle manager in a coroutine
                // on this row. onComplete runs only from the animation's finish callback, after
                // its instance is destroyed.
                StartCoroutine(AssetBundleManager<HeroesAssetBundle>.Instance.GetAssetOrLoad<GameObject>("RewardAnimation", "coins", string.Empty, obj =>
                {
                    RewardAnimation = Instantiate(obj.GetComponent<RewardAnimation>());

                    var tr = _sidebarGoalItemViewSettings.RewardIcon.transform;
                    // The animation is placed over the reward icon in x and y, while keeping the
                    // prefab's own depth.
                    RewardAnimation.transform.position = new Vector3(
                        tr.position.x,
                        tr.position.y,
                        RewardAnimation.transform.position.z
                    );

                    RewardAnimation.PlayAnimation(RewardAnimationType, () =>
                    {
                        Destroy(RewardAnimation.gameObject);
                        onComplete();
                    });
                }));
            }
            else
            {
                // With no coin or gem reward, the completion runs at once and nothing is loaded.
                onComplete();
            }
        }
    }
}
