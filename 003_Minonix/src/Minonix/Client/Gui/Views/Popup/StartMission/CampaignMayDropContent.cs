/*
 * Shows what a campaign mission may drop: a title, the maximum coins and dust, and a reward list.
 * Init chooses one of two serialized RewardType layouts depending on whether the mission is
 * completed. It fills that layout's counts and gives its position table to the reward list before
 * initialising the list. The list's item clicks and asset loading are raised again as this
 * component's own events, which are subscribed in Awake and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class CampaignMayDropContent : MonoBehaviour
    {
        public event System.Action AssetsLoadedHandler;

        public event System.Action<BaseScrollViewItem> ItemClickHandler;

        public StartMissionRewardsCollectionView RewardInfoList
        {
            get { return _rewardInfoList; }
        }

        [UsedImplicitly]
        [SerializeField]
        private SmartLocalization.Editor.LocalizedText _rewardsTitleText;

        [UsedImplicitly]
        [SerializeField]
        private RewardType _firstRewardType;

        [UsedImplicitly]
        [SerializeField]
        private RewardType _secondRewardType;

        [SerializeField]
        private StartMissionRewardsCollectionView _rewardInfoList;

        /// <summary>
        /// One of two alternative reward layouts, each with its own coins and dust texts and its
        /// own sets of card positions.
        /// </summary>
        [Serializable]
        private class RewardType
        {
            [UsedImplicitly]
            [SerializeField]
            private GameObject _rewardGameObject;

            [UsedImplicitly]
            [SerializeField]
            private Text _coinsCount;

            [UsedImplicitly]
            [SerializeField]
            private Text _manaCount;

            [UsedImplicitly]
            [SerializeField]
            private Transform[] _twoItemsPositions;

            [UsedImplicitly]
            [SerializeField]
            private Transform[] _threeItemsPositions;

            /// <summary>
            /// The dust amount is written into the _manaCount text.
            /// </summary>
            internal void InitReward(int coins, int dust)
            {
                _rewardGameObject.SetActive(true);
                _coinsCount.text = coins.ToString();
                _manaCount.text = dust.ToString();
            }

            internal void Disable()
            {
                _rewardGameObject.SetActive(false);
            }

            /// <summary>
            /// Maps the number of cards shown to their slots. One card uses the middle slot of the
            /// three-card set, while two and three cards use their own sets. A new dictionary is
            /// built on each read, and reading it needs at least two three-card positions.
            /// </summary>
            internal Dictionary<int, Transform[]> Positions
            {
                get
                {
                    return new Dictionary<int, Transform[]>
                    {
                        {1, new[] {_threeItemsPositions[1]}},
                        {2, _twoItemsPositions},
                        {3, _threeItemsPositions}
                    };
                }
            }
        }

        public void Init(GetMissionRewardInfoSuccess reward, MissionStar missionStar, bool isCompleted)
        {
            // Missions that are not completed use the first layout and the title key with gems,
            // and completed missions use the second.
            if (!isCompleted)
            {
                _rewardsTitleText.UpdateValue(LocalizedTextKey.StartMissionMayDropTitleWithGems);
                _firstRewardType.InitReward(reward.MaxCoins, reward.MaxDust);
                // CardPositions is set before _rewardInfoList.Init below, so the positions are in
                // place when the list initialises.
                _rewardInfoList.CardPositions = _firstRewardType.Positions;
            }
            else
            {
                _rewardsTitleText.UpdateValue(LocalizedTextKey.StartMissionMayDropTitle);
                _secondRewardType.InitReward(reward.MaxCoins, reward.MaxDust);
                _rewardInfoList.CardPositions = _secondRewardType.Positions;
            }

            _rewardInfoList.Init(reward, missionStar, isCompleted);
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
            // The null checks are needed because the events may have no subscribers.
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

        /// <summary>
        /// Both layouts are hidden on disable, and Init activates only the one it uses.
        /// </summary>
        private void OnDisable()
        {
            _firstRewardType.Disable();
            _secondRewardType.Disable();
        }
    }
}
