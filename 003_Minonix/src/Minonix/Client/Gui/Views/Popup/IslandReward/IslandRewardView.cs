/*
 * Popup for an island. When the island is completed it offers a reward claim with a glow;
 * otherwise it shows the island's missions as numbered icons with a continue button. Initialize
 * reads an IslandRewardData from ValueObject and rebuilds the mission row and the reward container
 * on every call. Button clicks are subscribed in OnEnable and turned into signals that the
 * mediator handles, so the view itself changes no game state.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Rewards;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.IslandReward {
    public sealed class IslandRewardView : BasePopup {
        
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _cancelButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _claimRewardButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _continueButton;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _cardDetailButton;

        [SerializeField, UsedImplicitly]
        private LocalizedText _header;

        [SerializeField, UsedImplicitly]
        private LocalizedText _text;

        [SerializeField, UsedImplicitly]
        private Transform _missionIconHolder;

        [SerializeField, UsedImplicitly]
        private GameObject _missionIconPrefab;

        [SerializeField, UsedImplicitly]
        private GameObject _glowGameObject;

        [UsedImplicitly]
        [Inject]
        public IApp App { get; private set; }

        public Signal ContinueSignal { get; private set; }

        public Signal ClaimRewardSignal { get; private set; }

        public Signal<IslandRewardData> CardDetailsSignal { get; private set; }

        private IslandRewardData _data;
        private GameObject _rewardContainer;

        public override void Initialize() {
            base.Initialize();

            _data = (IslandRewardData) ValueObject;

            _header.UpdateValue(_data.Completed ? "IslandCompleteHeader" : "CompleteTheIslandHeader");
            _text.UpdateValue(_data.Completed ? "IslandCompleteText" : "CompleteTheIslandText");

            _claimRewardButton.gameObject.SetActive(_data.Completed);
            _continueButton.gameObject.SetActive(!_data.Completed);

            // Centers the row: icons sit delta apart and the last one gets an extra 0.6 gap. For
            // MissionCount 3, start x is -((3.6 × 1.5) / 2 - 0.75) = -1.95, so the icons land at
            // -1.95, -0.45 and 1.95, symmetric around zero.
            float delta = 1.5f;
            Vector3 start = new Vector3(-((_data.MissionCount + 0.6f) * delta / 2 - delta * 0.5f), 0, -0.1f);

            // Old icons are removed first so a repeated Initialize does not stack a second row.
            foreach (Transform child in _missionIconHolder) {
                Destroy(child.gameObject);
            }
            if (!_data.Completed) {
                for (int i = 0; i < _data.MissionCount; i++) {
                    var missionIcon = Instantiate(_missionIconPrefab);
                    missionIcon.transform.parent = _missionIconHolder;

                    bool isLast = i == _data.MissionCount - 1;
                    missionIcon.transform.localPosition = start + Vector3.right*delta*(i + (isLast ? 0.6f : 0f));
                    // Icons are numbered from 1 and marked completed for the first
                    // MissionCompletedCount of them; with 2 of 3 done, icons 1 and 2 show the
                    // check.
                    missionIcon.GetComponent<MissionIconView>().ApplyModel(i + 1, i < _data.MissionCompletedCount, isLast);
                }
            }

            _glowGameObject.SetActive(_data.Completed);

            // Reward
            if (_rewardContainer != null) {
                // The reward container is rebuilt on every call, with the previous one destroyed,
                // and RewardContainerView fills it from the reward item.
                Destroy(_rewardContainer);
            }
            _rewardContainer = new GameObject("RewardContainer");
            _rewardContainer.transform.parent = transform;
            _rewardContainer.transform.localPosition = Vector3.zero;
            var rewardContainerView = _rewardContainer.AddComponent<RewardContainerView>();
            rewardContainerView.ApplyReward(_data.Reward);
        }

        protected override void Awake() {
            base.Awake();

            // The signals are created here in Awake; the mediator adds its listeners to them when
            // it registers.
            ContinueSignal = new Signal();
            ClaimRewardSignal = new Signal();
            CardDetailsSignal = new Signal<IslandRewardData>();
        }

        protected override void OnEnable() {
            base.OnEnable();

            _claimRewardButton.OnClick += OnClaimReward;
            _continueButton.OnClick += OnContinue;
            _cancelButton.OnClick += OnCancel;
            _cardDetailButton.OnClick += OnCardDetails;
        }

        protected override void OnDisable() {
            _claimRewardButton.OnClick -= OnClaimReward;
            _continueButton.OnClick -= OnContinue;
            _cancelButton.OnClick -= OnCancel;
            _cardDetailButton.OnClick -= OnCardDetails;

            base.OnDisable();
        }

        private void OnClaimReward() {
            ClaimRewardSignal.Dispatch();
        }

        private void OnContinue() {
            ContinueSignal.Dispatch();
        }

        private void OnCardDetails() {
            CardDetailsSignal.Dispatch(_data);
        }

        /// <summary>
        /// On a completed island the cancel button goes through the same claim path as the claim
        /// button; otherwise it acts as continue.
        /// </summary>
        private void OnCancel() {
            if (_data.Completed) {
                OnClaimReward();
            } else {
                OnContinue();
            }
        }
    }
}
