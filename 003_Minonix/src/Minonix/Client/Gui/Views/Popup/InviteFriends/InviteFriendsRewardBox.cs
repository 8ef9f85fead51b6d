/*
 * Shows progress toward the friend-invite reward: a description, a progress bar, delimiter checks
 * and one avatar for each invited friend. The chest is enabled only when the invite count equals
 * the required number. A chest click then asks the server for the reward and passes it to
 * ChestRewardView.ShowRewards. In debug mode the chest is always enabled and shows a local test
 * reward instead.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Scripts.Core.Services;
using SmartLocalization.Editor;
using System.Collections.Generic;
using Minonix.Client.Gui.Core;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class InviteFriendsRewardBox : strange.extensions.mediation.impl.View {
        [SerializeField]
        private ChestRewardView _chestView;
        [SerializeField]
        private tk2dUIProgressBar _progressBar;
        [SerializeField]
        private UserAvatar[] _userAvatars;
        [SerializeField]
        private ProgressBarDelimetr[] _progressBarDelimetrs;
        [SerializeField]
        private LocalizedText _description;

        private float _counter;

        #region Properties

        [Inject]
        public ISocialNetworkProxy DataService {
            get;
            set;
        }

        [Inject]
        public IApp App {
            get;
            set;
        }

        [Inject]
        public ISettings Settings {
            get;
            set;
        }

        #endregion //Properties

        #region Public Methods

        /// <summary>
        /// The count is a float, so the bar gets a fraction; for example, 2 of 5 gives 0.4.
        /// Delimiters are checked when their Index is at most the count. Each id needs an avatar
        /// slot, so the count must not exceed _userAvatars.Length.
        /// </summary>
        public void Initialize(List<string> invitedFriendsIds, bool isDebug) {
            int facebookFriedsForReward = Settings.GameSettings.FacebookFriendsForReward;
            float currentCount = invitedFriendsIds.Count;
            if(currentCount == facebookFriedsForReward) {
                _description.UpdateValue(LocalizedTextKey.InviteFriendsRewardEnabled);
            } else {
                _description.UpdateValue(LocalizedTextKey.InviteFriendsRewardDescription,facebookFriedsForReward);
            }
            _progressBar.SetValue(currentCount/facebookFriedsForReward, true, 4f, null);
            for(int i = 0; i < _progressBarDelimetrs.Length; i++) {
                _progressBarDelimetrs[i].SetCheck = (_progressBarDelimetrs[i].Index <= currentCount);
            }
            for(int i = 0; i < invitedFriendsIds.Count; i++) {
                _userAvatars[i].gameObject.SetActive(true);
				_userAvatars[i].LoadImage(invitedFriendsIds[i]);
            }

            if(isDebug) {
                _chestView.Init();
                _chestView.OnClickSignal.AddListener(TestReward);
                return;
            }

            // The chest becomes clickable only on an exact match with the required count.
            if(invitedFriendsIds.Count == facebookFriedsForReward) {
                _chestView.Init();
                _chestView.OnClickSignal.AddListener(OnCollectClickHandler);
            }
        }

        /// <summary>
        /// The server callback may arrive while the chest animation is still running; ShowRewards
        /// holds the reward until the animation ends.
        /// </summary>
        private void OnCollectClickHandler() {
            DataService.CollectFriendsReward(OnCompleteHandler);
        }

        private void OnCompleteHandler(Motor.Protocol.Messages.UserReward reward) {
            _chestView.ShowRewards(reward);
        }

        /// <summary>
        /// Builds a fixed local reward for debug mode so the chest sequence can run without a
        /// server call.
        /// </summary>
        private void TestReward() {
            var rewards = new Motor.Protocol.Messages.UserReward {
                Dust = 10,
                Gems = 10,
                Units = new List<Motor.Protocol.Messages.UnitAddedResult> {
                    new Motor.Protocol.Messages.UnitAddedResult {
                        Unit = new Motor.Protocol.Messages.UserUnit() {
                            BaseId = 122,
                            Atk = 1,
                            Hp = 20,
                            Rvv = 2,
                            Evolve = 1,
                            Level = 1
                        }
                    }
                }
            };
            _chestView.ShowRewards(rewards);
        }

        private void Disable() {
            _chestView.OnClickSignal.RemoveListener(OnCollectClickHandler);
        }
        #endregion //Public Methods
    }
}
