/*
 * Fills the special mission panel: the timer prefix, the step progress bar, the description and
 * rules texts, and the reward list with a single card slot. It forwards the reward list's item
 * clicks and its assets-loaded signal through its own events, subscribing in Awake and
 * unsubscribing in OnDestroy. Every frame, Update shows the time left until SpecialMissionTime
 * measured against App.CurrentTime. App must therefore be assigned before the component first
 * updates.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class SpecialMayDropContent : MonoBehaviour
    {
        [UsedImplicitly][UnityEngine.SerializeField] 
        private LocalizedText _rewardTitle;
        [UsedImplicitly][UnityEngine.SerializeField]
        private LocalizedText _descriptionTitle;
        [UsedImplicitly][UnityEngine.SerializeField]
        private LocalizedText _descriptionTxt;
        [UsedImplicitly][UnityEngine.SerializeField]
        private LocalizedText _rulesTitle;
        [UsedImplicitly][UnityEngine.SerializeField]
        private LocalizedText _rulesTxt;
        [UsedImplicitly][UnityEngine.SerializeField]
        private StartMissionRewardsCollectionView _rewardInfoList;
        [UsedImplicitly][UnityEngine.SerializeField] 
        private HeroesProgressBarWithDelimetr _progressBar;
        [UsedImplicitly][UnityEngine.SerializeField]
        private Transform _cardPosition;
        [UsedImplicitly][UnityEngine.SerializeField] 
        private LocalizedText _timerPrefixText;
        [UsedImplicitly][UnityEngine.SerializeField]
        private Text _timer;

        /// <summary>
        /// Not injected; whoever creates the panel must set it.
        /// </summary>
        public IApp App { get; set; }
        /// <summary>
        /// The moment the countdown runs to, compared each frame with App.CurrentTime.
        /// </summary>
        public DateTime SpecialMissionTime { get; set; }

        /// <summary>
        /// Raised when the reward list reports that its assets have loaded.
        /// </summary>
        public event Action AssetsLoadedHandler;
        /// <summary>
        /// Raised with the reward item the user clicked in the list.
        /// </summary>
        public event Action<BaseScrollViewItem> ItemClickHandler;

        public void Init(GetMissionRewardInfoSuccess reward, MissionStar missionStar, int missionId, int currentStep, int totalSteps, bool isUnlocked)
        {
            // When isUnlocked is true, the timer prefix uses the "unlocked" key; otherwise it
            // uses the "unlock in" key.
            _timerPrefixText.UpdateValue(isUnlocked ? LocalizedTextKey.SpecialMissionUnlockedPrefix :  LocalizedTextKey.SpecialMissionUnlockInPrefix);
            _progressBar.Init(currentStep, totalSteps);
            // The reward list gets one position, under key 1, for its card.
            _rewardInfoList.CardPositions = new System.Collections.Generic.Dictionary<int, Transform[]>()
            {
                {1, new []{_cardPosition}}
            };
            _descriptionTitle.UpdateValue(LocalizedTextKey.SpecialMissionDescriptionTitle);
            _descriptionTxt.UpdateValue(LocalizedTextKey.SpecialMissionDescriptionTxt);
            _rulesTitle.UpdateValue(LocalizedTextKey.SpecialMissionRulesTitle);
            // The rules key is built from the mission id, so mission 12 reads "mission_12_desc".
            _rulesTxt.UpdateValue("mission_" + missionId + "_desc");
            _rewardTitle.UpdateValue(LocalizedTextKey.SpecialMissionRewardTitle);
            _rewardInfoList.Init(reward, missionStar, false);
        }

        [UsedImplicitly]
        private void Awake()
        {
            _rewardInfoList.ItemClicked += OnItemClickHandler;
            _rewardInfoList.LoadAssetsSignal.AddListener(OnAssetsLoaded);
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _rewardInfoList.ItemClicked -= OnItemClickHandler;
            _rewardInfoList.LoadAssetsSignal.RemoveListener(OnAssetsLoaded);
        }
        

        private void OnAssetsLoaded()
        {
            // A C# event with no subscribers is null, so invoking it without this check would
            // throw.
            if (AssetsLoadedHandler != null)
            {
                AssetsLoadedHandler();
            }
        }

        private void OnItemClickHandler(BaseScrollViewItem obj)
        {
            if (ItemClickHandler != null)
            {
                ItemClickHandler(obj);
            }
        }

        [UsedImplicitly]
        private void Update()
        {
            // If the target time has already passed, the remainder is clamped to zero, so the
            // timer shows "0s." rather than negative values.
            TimeSpan remainingTime = SpecialMissionTime - App.CurrentTime;
            if (remainingTime < new TimeSpan(0))
            {
                remainingTime = new TimeSpan(0);
            }
            // Shows the two largest units: 1 day 5 hours reads "1d. 5h.", 90 minutes reads "1h.
            // 30m." and 45 seconds reads "45s.".
            if (remainingTime.TotalDays > 1)
            {
                _timer.text = string.Format("{0}d. {1}h.", remainingTime.Days, remainingTime.Hours);
            }
            else if (remainingTime.TotalHours > 1)
            {
                _timer.text = string.Format("{0}h. {1}m.", remainingTime.Hours, remainingTime.Minutes);
            }
            else if (remainingTime.TotalMinutes > 1)
            {
                _timer.text = string.Format("{0}m. {1}s.", remainingTime.Minutes, remainingTime.Seconds);
            }
            else
            {
                _timer.text = string.Format("{0}s.", remainingTime.Seconds);
            }
        }
    }
}
