/*
 * Previews a clan boss's defeat reward for one tier as up to three reward cards. Init reads the
 * reward list from settings, lays out the fixed left, centre and right card views according to the
 * reward count, and initialises each active card with its reward in order. Listeners for clan
 * leave and disband close the popup and are active only while it is enabled.
 */
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Views.Screens.Pvp.RankReward;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    public class ClanBossRewardInfoPopup : HeroesPopup<ClanBossRewardInfoPopupVo>
    {
        [SerializeField]
        private RankCardReward _leftCardView;

        [SerializeField]
        private RankCardReward _centertCardView;

        [SerializeField]
        private RankCardReward _rightCardView;

        /// <summary>
        /// Active card views in left-to-right order; SelectPosition rebuilds it on every Init, and
        /// Init pairs its entries with rewards by index.
        /// </summary>
        private readonly List<RankCardReward> _cardRewardsList = new List<RankCardReward>();

        /// <summary>
        /// Anchor transforms whose position, rotation and scale the card views copy: one anchor for
        /// a single card, two for two cards, three for three.
        /// </summary>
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

        #region Variable

        [Inject]
        [UsedImplicitly]
        public IApp App { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public ISettings Settings { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OnDisbandClanSignal OnDisbandClanSignal { get; private set; }
        
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OnLeaveClanSignal OnLeaveClanSignal { get; private set; }

        #endregion

        /// <summary>
        /// Shows the cards of the boss's defeat reward of the chosen tier (High is the first).
        /// </summary>
        protected override void Init()
        {
            // Only the first entry of Evolves is read, and the reward tier enum, cast to int,
            // indexes DefeatRewards directly.
            var rewards = Settings.GetClanBoss(Data.BossId).Evolves[0].DefeatRewards[(int)Data.ClanBossRewardLevel].Reward;
            // With more than three rewards only the first three get a card; with zero rewards no
            // case matches, so the list stays empty and no card is initialised or toggled.
            SelectPosition(rewards.Count);
            for (int i = 0; i < _cardRewardsList.Count; i++)
            {
                _cardRewardsList[i].Init(rewards[i], App);
            }
        }

        /// <summary>
        /// Left empty, so this popup does nothing extra once initialisation completes.
        /// </summary>
        public override void OnInitComplete()
        {
        }

        /// <summary>
        /// Pairs with OnDisable so the close handlers are attached only while the popup is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            OnDisbandClanSignal.AddListener(OnDisbandClansHandler);
            OnLeaveClanSignal.AddListener(OnLeaveClanSignalListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            OnDisbandClanSignal.RemoveListener(OnDisbandClansHandler);
            OnLeaveClanSignal.RemoveListener(OnLeaveClanSignalListener);
        }

        /// <summary>
        /// Clamps the count to three before choosing a layout, e.g. 5 rewards become 3. For 2
        /// rewards the centre card is hidden and the left and right cards move to the two-card
        /// anchors.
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
        /// Copies world position and rotation but local scale from the anchor, so the scale matches
        /// only when both share equivalent parents.
        /// </summary>
        private void ApplyPosition(Transform objFor, Transform objTo)
        {
            objFor.position = objTo.position;
            objFor.rotation = objTo.rotation;
            objFor.localScale = objTo.localScale;
        }


        #region Events Handlers

        private void OnLeaveClanSignalListener()
        {
            Close();
        }

        private void OnDisbandClansHandler()
        {
            Close();
        }

        #endregion
    }
}
