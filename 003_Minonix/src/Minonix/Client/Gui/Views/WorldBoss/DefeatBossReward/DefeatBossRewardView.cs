/*
 * Popup that shows the player's world boss defeat reward, league, rank and damage, plus a
 * countdown to the boss respawn. Initialize reads the DefeatBossData passed as ValueObject,
 * rebuilds the reward display and sets the timer. Update keeps the countdown text current until it
 * reaches zero. Both the cancel and claim buttons dispatch the claim signal with the reward id,
 * which the mediator handles.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Extensions;
using Minonix.Client.Gui.Views.Rewards;
using Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward.Domain;
using Minonix.Utils;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward
{
    public sealed class DefeatBossRewardView : BasePopup
    {
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _cancelButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _claimRewardButton;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _timerContent;

        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _timerText;

        [SerializeField]
        [UsedImplicitly]
        private UserProgressView _userProgressView;

        /// <summary>
        /// Stays null until Initialize runs; Update checks for null before reading it.
        /// </summary>
        private DefeatBossData _data;

        private GameObject _rewardContainer;

        private readonly strange.extensions.signal.impl.Signal<ObjectId> _claimRewardSignal = new strange.extensions.signal.impl.Signal<ObjectId>();

        public strange.extensions.signal.impl.Signal<ObjectId> ClaimRewardSignal
        {
            get { return this._claimRewardSignal; }
        }

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }

        public override void Initialize()
        {
            base.Initialize();

            _data = (DefeatBossData)ValueObject;

            // Destroys the previous container so that calling Initialize again does not stack two
            // reward displays.
            if (_rewardContainer != null)
            {
                Destroy(_rewardContainer);
            }

            _rewardContainer = new GameObject("RewardContainer");
            _rewardContainer.transform.parent = transform;
            _rewardContainer.transform.localPosition = Vector3.zero;
            var rewardContainer = _rewardContainer.AddComponent<RewardContainerView>();
            rewardContainer.ApplyReward(_data.Reward);

            _userProgressView.ApplyModel(_data.Damage, _data.Rank, _data.LeagueId);

            var timeToStart = _data.RespawnTime - App.CurrentTime;
            // Shows the timer only when the respawn is still in the future and the boss is not
            // active; for example, a respawn 90 seconds away with ActiveBoss false shows the
            // timer.
            _timerContent.SetActive(timeToStart.TotalSeconds > 0 && !_data.ActiveBoss);
            _timerText.text = timeToStart.GetFormatedTime();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Cancel also claims the reward, so closing the popup either way sends a claim.
            _cancelButton.OnClick += OnClaimReward;
            _claimRewardButton.OnClick += OnClaimReward;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Removing the handlers on disable keeps a popup that is enabled again from
            // subscribing twice.
            _cancelButton.OnClick -= OnClaimReward;
            _claimRewardButton.OnClick -= OnClaimReward;
        }

        [UsedImplicitly]
        private void Update()
        {
            if (!_timerContent.activeSelf || _data == null)
            {
                return;
            }

            var timeToStart = _data.RespawnTime - App.CurrentTime;
            _timerText.text = timeToStart.GetFormatedTime();
            // Once the countdown reaches zero the timer is hidden, and later frames return at the
            // first check.
            if (timeToStart.TotalSeconds <= 0)
            {
                _timerContent.SetActive(false);
            }
        }

        private void OnClaimReward()
        {
            _claimRewardSignal.Dispatch(_data.Id);
        }
    }
}
