/*
 * Shows the player's first pending clan boss reward and lets them claim it. Init reads entry 0 of
 * App.UserInfo.ClanBossRewardInfo for the rank, damage and reward cards. Claiming, by button or
 * Android back, asks the mail box service to take the reward; on success the matching entry is
 * removed and the user's rewards are updated, and the popup closes either way. After the hide
 * animation the popup dispatches its own open signal while entries remain, so pending rewards are
 * shown one after another.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Views.Screens.Pvp.RankReward;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    public class DefeatClanBossRewardPopup : HeroesPopup<IValueObject>
    {
        [SerializeField]
        private LocalizedText _clanBossText;

        [SerializeField]
        private Text _position;
        
        [SerializeField]
        private Text _nickName;
        
        [SerializeField]
        private Text _damage;

        [SerializeField]
        private RankCardReward _leftCardView;

        [SerializeField]
        private RankCardReward _centertCardView;

        [SerializeField]
        private RankCardReward _rightCardView;

        private readonly List<RankCardReward> _cardRewardsList = new List<RankCardReward>();

        [SerializeField]
        private Transform _oneCardTransform;
        
        [SerializeField]
        private Transform _twoCardOneTransform;
        
        [SerializeField]
        private Transform _twoCardTwoTransform;
        
        [SerializeField]
        private Transform _threeCardOneTransform;
        
        [SerializeField]
        private Transform _threeCardTwoTransform;
        
        [SerializeField]
        private Transform _threeCardThreeTransform;

        /// <summary>
        /// Entry captured in Init; OnClaimReward sends its RewardId and removes the user-info entry
        /// with the same RewardId.
        /// </summary>
        private ClanBossRewardInfo _clanBossRewardInfo;

        [SerializeField]
        private tk2dUIItem _claimBtn;

        #region Variable

        [Inject]
        public IMailBoxService MailBoxService { get; set; }

        [Inject]
        public IApp App { get; set; }
        
        [Inject]
        public ISettings Settings { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }
        
        /// <summary>
        /// Dispatched after hiding to show the next pending reward.
        /// </summary>
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OpenDefeatClanBossRewardPopupSignal OpenDefeatClanBossRewardPopupSignal { get; private set; }

        #endregion

        /// <summary>
        /// Shows the first pending clan boss reward: the player's place, name and damage and the
        /// reward's cards.
        /// </summary>
        protected override void Init()
        {
            // Indexing 0 requires at least one pending entry; OnHideAnimationComplete only reopens
            // the popup while the list is non-empty.
            _clanBossRewardInfo = App.UserInfo.ClanBossRewardInfo[0];
            _position.text = _clanBossRewardInfo.Rank.ToString();
            _nickName.text = App.UserInfo.Name.Value;
            _damage.text = _clanBossRewardInfo.TotalDamage.ToString();
            // The same three-card layout rule as the reward preview: at most three items are
            // shown, in list order.
            SelectPosition(_clanBossRewardInfo.Items.Count);
            for (int i = 0; i < _cardRewardsList.Count; i++)
            {
                _cardRewardsList[i].Init(_clanBossRewardInfo.Items[i], App);
            }
        }

        /// <summary>
        /// The click handler is attached only while the popup is enabled and detached in OnDisable.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _claimBtn.OnClick += OnClaimReward;
        }


        protected override void OnDisable()
        {
            base.OnDisable();
            _claimBtn.OnClick -= OnClaimReward;
        }

        /// <summary>
        /// Android back claims the reward instead of just closing, so the popup is never dismissed
        /// without an attempt to claim.
        /// </summary>
        protected override void EventControllerOnAndroidBackClick(bool flag)
        {
            OnClaimReward();
        }

        /// <summary>
        /// Chaining example: with two pending entries, claiming the first removes it, the popup
        /// closes, the count here is 1 and the signal reopens the popup for the second; after that
        /// claim the count is 0 and the chain stops.
        /// </summary>
        protected override void OnHideAnimationComplete()
        {
            base.OnHideAnimationComplete();
            if (App.UserInfo.ClanBossRewardInfo.Count > 0)
            {
                OpenDefeatClanBossRewardPopupSignal.Dispatch();
            }
        }


        #region Rewards

        /// <summary>
        /// Only the entry shown is sent, as a one-item list of reward ids.
        /// </summary>
        private void OnClaimReward()
        {
            MailBoxService.TakeReward(new List<ObjectId>{_clanBossRewardInfo.RewardId}, (giftReward) =>
            {
                // Removes only the first entry with a matching RewardId and then stops.
                for (int i = 0; i < App.UserInfo.ClanBossRewardInfo.Count; i++)
                {
                    if (App.UserInfo.ClanBossRewardInfo[i].RewardId == _clanBossRewardInfo.RewardId)
                    {
                        App.UserInfo.ClanBossRewardInfo.RemoveAt(i);
                        break;
                    }
                }

                // Applies the reward returned by the service to the user's data before closing.
                App.UserInfo.UpdateReward(giftReward);
                
                Close();
            }, OnFail);
        }
        
        /// <summary>
        /// On failure the entry stays in the list, so once the popup is hidden the count is still
        /// above zero and the same reward is shown again.
        /// </summary>
        private void OnFail()
        {
            Close();
        }

        /// <summary>
        /// Clamps the count to three, e.g. 4 items become 3; for 1 item only the centre card is
        /// shown at the single-card anchor.
        /// </summary>
        private void SelectPosition(int rewardCount)
        {
            _cardRewardsList.Clear();
            rewardCount = rewardCount > 3 ? 3 : rewardCount;
            switch (rewardCount)
            {
                case 1:
                    _leftCardView.gameObject.SetActive(false);
                    _centertCardView.gameObject.SetActive(true);
                    _rightCardView.gameObject.SetActive(false);
                    _cardRewardsList.Add(_centertCardView);
                    ApplyPosition(_centertCardView.Transform, _oneCardTransform);
                    break;
                case 2:
                    _leftCardView.gameObject.SetActive(true);
                    _centertCardView.gameObject.SetActive(false);
                    _rightCardView.gameObject.SetActive(true);
                    _cardRewardsList.Add(_leftCardView);
                    _cardRewardsList.Add(_rightCardView);
                    ApplyPosition(_leftCardView.Transform, _twoCardOneTransform);
                    ApplyPosition(_rightCardView.Transform, _twoCardTwoTransform);
                    break;
                case 3:
                    _leftCardView.gameObject.SetActive(true);
                    _centertCardView.gameObject.SetActive(true);
                    _rightCardView.gameObject.SetActive(true);
                    _cardRewardsList.Add(_leftCardView);
                    _cardRewardsList.Add(_centertCardView);
                    _cardRewardsList.Add(_rightCardView);
                    ApplyPosition(_leftCardView.Transform, _threeCardOneTransform);
                    ApplyPosition(_centertCardView.Transform, _threeCardTwoTransform);
                    ApplyPosition(_rightCardView.Transform, _threeCardThreeTransform);
                    break;
            }
        }

        /// <summary>
        /// Copies world position and rotation but local scale from the anchor transform.
        /// </summary>
        private void ApplyPosition(Transform objFor, Transform objTo)
        {
            objFor.position = objTo.position;
            objFor.rotation = objTo.rotation;
            objFor.localScale = objTo.localScale;
        }
        #endregion
    }
}
