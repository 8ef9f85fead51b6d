/*
 * Runs the PvP victory panel of the battle-end popup. Init stores the reward and starts loading
 * the league chest prefab in the background. Show writes the rank from before the battle and
 * starts the progress bar. ShowSecondWave reveals the rank gain and then either plays the chest
 * rewards or goes straight to the buttons. The chest may finish loading after ShowSecondWave runs,
 * so the chest's animator serves as a "loaded" marker and _shouldShowResult hands the reward
 * display to the load callback. Update counts down the revenge window, and ShowButtons slides the
 * buttons in and only then wires their click handlers.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Views.ChestReward;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Scripts.Factory;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win
{
    public class PvpWinContent : BattleEndContent
    {
        /// <summary>
        /// Created in the constructor and disposed in OnDestroy.
        /// </summary>
        private readonly PvpLeagueChestFactory _pvpLeagueChestFactory;

        [UsedImplicitly] [SerializeField] private Text _rankText;
        [UsedImplicitly] [SerializeField] private DynamicUGuiText _rankPlusText;
        [UsedImplicitly] [SerializeField] private PvpWinChestRewardView _chestRewardView;
        [UsedImplicitly] [SerializeField] private tk2dUIItem _continueButton;
        [UsedImplicitly] [SerializeField] private DisableableButton _revengeButton;
        [UsedImplicitly] [SerializeField] private GameObject _content;
        [UsedImplicitly] [SerializeField] private GameObject _btns;
        [UsedImplicitly] [SerializeField] private Transform _pvpChestTransform;
        [UsedImplicitly] [SerializeField] private BattleEndProgressBar _battleEndProgressBar;

        private PvpChestView _pvpChestView;
        private BattleReward _reward;
        private Motor.Protocol.Messages.PvpInfo _pvpInfo;
        /// <summary>
        /// Seconds left in the revenge window. Update counts it down frame by frame.
        /// </summary>
        private float _revengeAvailabilityTime;
        /// <summary>
        /// Set when ShowSecondWave runs before the chest has loaded. The load callback clears it
        /// and shows the rewards, so they are shown only once.
        /// </summary>
        private bool _shouldShowResult;
        /// <summary>
        /// Latched once the countdown passes zero. ShowButtons reads it so the revenge button stays
        /// disabled if the window closed before the buttons appeared.
        /// </summary>
        private bool _revengeExpired;

        public PvpWinContent()
        {
            _pvpLeagueChestFactory = new PvpLeagueChestFactory();
        }

        public bool IsTutorial { get; set; }
        public Action OnShowBtnAction { get; set; }

        public PvpChestView PvpChestView
        {
            get { return _pvpChestView; }
        }

        public tk2dUIItem ContinueButton
        {
            get { return _continueButton; }
        }

        public override void Init(BattleReward response, params object[] list)
        {
            _reward = response;
            _pvpInfo = response.PvpInfo;
            // Stored as float seconds so Update can subtract Time.deltaTime from it directly.
            _revengeAvailabilityTime = (float) response.RevengeAvailabilityTime.TotalSeconds;

            if (_reward.RewardForPvp)
            {
                // The second extra argument is converted to a short. The list must hold at least
                // two items whenever the reward is for PvP, or indexing throws.
                _pvpLeagueChestFactory.GetPvpLeagueChest(Convert.ToInt16(list[1]), obj =>
                {
                    _pvpChestView = Instantiate(obj).GetComponent<PvpChestView>();
                    _pvpChestView.transform.position = Vector3.zero;
                    // Passing false keeps the chest's local transform values, so it sits at the
                    // origin of the container.
                    _pvpChestView.transform.SetParent(_pvpChestTransform, false);
                    // Assigning the animator is the signal ShowSecondWave checks to learn that the
                    // chest is ready.
                    _chestRewardView.Animator = _pvpChestView.Animator;

                    // This is true only if ShowSecondWave already asked for the rewards while the
                    // chest was still loading.
                    if (_shouldShowResult)
                    {
                        _shouldShowResult = false;
                        _chestRewardView.OnCompleteShowSignal.AddListener(ShowButtons);
                        _chestRewardView.ShowRewards(new UserReward
                        {
                            Coins = _reward.Coins,
                            Dust = _reward.Dust,
                            Energy = _reward.Energy,
                            Gems = _reward.Gems,
                            Spells = _reward.NewSpells,
                            Units = _reward.NewUnits,
                            Artifacts = _reward.ArtifactsAddedResult
                        });
                    }
                });
            }
        }

        public override void Show()
        {
            _content.SetActive(true);
            // Shows the score from before this battle. For example, a Score of 1020 with a diff of
            // 20 displays "1000", and the gain of 20 appears later in ShowSecondWave.
            _rankText.text = (_pvpInfo.Score - _reward.PvpRankDiff).ToString();

            // The plus label is hidden when the rank did not change.
            _rankPlusText.gameObject.SetActive(_reward.PvpRankDiff != 0);

            _battleEndProgressBar.Show(_reward);
        }

        public override void ShowSecondWave()
        {
            // The value is written only when non-zero, which matches the label that Show hid for a
            // zero diff.
            if (_reward.PvpRankDiff != 0)
            {
                _rankPlusText.Value = _reward.PvpRankDiff;
            }

            if (_reward.RewardForPvp)
            {
                // A null animator means the chest prefab has not loaded yet, so the reward display
                // is deferred.
                if (_chestRewardView.Animator == null)
                {
                    _shouldShowResult = true;
                }
                else
                {
                    _chestRewardView.OnCompleteShowSignal.AddListener(ShowButtons);
                    _chestRewardView.ShowRewards(new UserReward
                    {
                        Coins = _reward.Coins,
                        Dust = _reward.Dust,
                        Energy = _reward.Energy,
                        Gems = _reward.Gems,
                        Spells = _reward.NewSpells,
                        Units = _reward.NewUnits,
                        Artifacts = _reward.ArtifactsAddedResult
                    });
                }
            }
            else
            {
                // With no chest to animate, the buttons appear at once.
                ShowButtons();
            }
        }

        public void Update()
        {
            // Once the window is zero or below, the countdown stops and the button is never
            // touched again.
            if (_revengeAvailabilityTime <= 0)
            {
                return;
            }

            _revengeAvailabilityTime -= Time.deltaTime;

            // This branch runs only on the frame the countdown crosses zero.
            if (_revengeAvailabilityTime <= 0)
            {
                _revengeExpired = true;
                _revengeButton.SetEnabled(false);
            }
        }

        public void OnDestroy()
        {
            _pvpLeagueChestFactory.Dispose();
        }

        public override void Hide()
        {
            // Hides the buttons before the base hide, so the next reveal starts from a hidden
            // state.
            _btns.SetActive(false);
            base.Hide();
        }

        protected override void OnContinueButtonClick()
        {
            // Both handlers are removed first, so a second click on either button during closing
            // is ignored.
            _continueButton.OnClick -= OnContinueButtonClick;
            _revengeButton.UiItem.OnClick -= OnRevengeButtonClick;
            base.OnContinueButtonClick();
        }

        protected override void OnRevengeButtonClick()
        {
            _continueButton.OnClick -= OnContinueButtonClick;
            _revengeButton.UiItem.OnClick -= OnRevengeButtonClick;
            // The revenge button is also greyed out after its own click.
            _revengeButton.SetEnabled(false);
            base.OnRevengeButtonClick();
        }

        private void ShowButtons()
        {
            _btns.SetActive(true);
            _revengeButton.SetEnabled(!_revengeExpired);

            if (IsTutorial)
            {
                // In the tutorial the revenge button is hidden and the continue button is centred
                // at x 0, keeping its y and z.
                _revengeButton.gameObject.SetActive(false);
                _continueButton.transform.position = new Vector3(0, _continueButton.transform.position.y,
                    _continueButton.transform.position.z);
            }

            // Removing the handlers before the tween keeps them from being added twice if
            // ShowButtons runs again.
            _continueButton.OnClick -= OnContinueButtonClick;
            _revengeButton.UiItem.OnClick -= OnRevengeButtonClick;
            // Go.from moves the buttons from 5 units below their place (relative) back to it with
            // a BackOut overshoot. Clicks are wired only in onComplete, so taps during the slide
            // do nothing.
            Go.from(_btns.transform,
                BattleEndPopup.ShowBtnsTime,
                new GoTweenConfig()
                    .position(Vector3.down * 5f, true)
                    .setEaseType(GoEaseType.BackOut)
                    .onComplete(tween =>
                    {
                        _continueButton.OnClick += OnContinueButtonClick;
                        _revengeButton.UiItem.OnClick += OnRevengeButtonClick;

                        // Notifies any outside listener that the buttons are fully shown and
                        // clickable.
                        if (OnShowBtnAction != null)
                            OnShowBtnAction();
                    }));
        }
    }
}
