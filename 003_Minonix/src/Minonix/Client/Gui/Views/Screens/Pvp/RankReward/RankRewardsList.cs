/*
 * Turns a UserReward into RankCardReward slots and lays them out on preset anchors. Init stores
 * the reward and fills only when the object is active in the hierarchy. Fill clears the old slots
 * and adds new ones in a fixed order: units, spells, artifacts, champions, then gems, dust and
 * coins. ItemPositioning picks one of three anchor arrays by RewardsCount and places each slot on
 * the anchor at its view index.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Pvp.RankReward
{
    public class RankRewardsList : BaseScrollView<RankCardReward>
    {
        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        private UserReward _reward;

        [SerializeField]
        private Transform[] _oneItemPositions;

        [SerializeField]
        private Transform[] _twoItemPositions;

        [SerializeField]
        private Transform[] _threeItemPositions;

        /// <summary>
        /// Counts the list entries plus one per currency above zero. With 2 units, 50 gems, no dust
        /// and 10 coins it returns 4, and any count above 2 uses _threeItemPositions. A null
        /// nullable amount compares as not greater than zero, so it adds nothing.
        /// </summary>
        private int RewardsCount
        {
            get
            {
                return (_reward.Artifacts != null ? _reward.Artifacts.Count : 0) +
                       (_reward.Units != null ? _reward.Units.Count : 0) +
                       (_reward.Spells != null ? _reward.Spells.Count : 0) +
                       (_reward.Champions != null ? _reward.Champions.Count : 0) +
                       (_reward.Gems > 0 ? 1 : 0) + (_reward.Dust > 0 ? 1 : 0) +
                       (_reward.Coins > 0 ? 1 : 0);
            }
        }

        /// <summary>
        /// When the object is inactive, only the reward is stored and no slots are built here.
        /// </summary>
        public void Init(UserReward reward)
        {
            _reward = reward;

            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        /// <summary>
        /// Each slot is reset to scale one and made neither checkable nor draggable.
        /// </summary>
        public override void AddItem(RankCardReward item)
        {
            base.AddItem(item);
            item.CardScale = Vector3.one;
            item.IsCheckable = false;
            item.IsDraggable = false;
        }

        /// <summary>
        /// A view index of -1 becomes 0, and a data index of -1 falls back to the view index; a
        /// data index out of range selects item 0. With 2 rewards and view index 1 the slot goes to
        /// _twoItemPositions[1]. The view index must lie within the chosen anchor array.
        /// </summary>
        protected override void ItemPositioning(int viewIndex, int dataIndex = -1)
        {
            viewIndex = viewIndex == -1 ? 0 : viewIndex;
            var checkedDataInd = dataIndex == -1 ? viewIndex : dataIndex;
            if (checkedDataInd < 0 || checkedDataInd >= Items.Length)
            {
                checkedDataInd = 0;
            }

            var item = Items[checkedDataInd];
            Transform[] positions = RewardsCount == 1 ? _oneItemPositions :
                                    RewardsCount == 2 ? _twoItemPositions : _threeItemPositions;

            item.transform.position = positions[viewIndex].position;
        }

        private void Fill()
        {
            // Earlier slots are removed so a repeated Init does not stack two rewards.
            Clear(true);
            FillAsync();
        }

        private void FillAsync()
        {
            if (_reward.Units != null && _reward.Units.Count > 0)
            {
                for (int i = 0; i < _reward.Units.Count; i++)
                {
                    var item = CreateItemInstance();
                    item.Init(App.GameFactory.CreateGameUnit(_reward.Units[i].Unit, null), _reward.Units[i].Dust);
                    AddItem(item);
                }
            }

            if (_reward.Spells != null && _reward.Spells.Count > 0)
            {
                for (int i = 0; i < _reward.Spells.Count; i++)
                {
                    var item = CreateItemInstance();
                    item.Init(App.GameFactory.CreateGameSpell(_reward.Spells[i].Spell), _reward.Spells[i].Dust);
                    AddItem(item);
                }
            }

            if (_reward.Artifacts != null && _reward.Artifacts.Count > 0)
            {
                foreach (var artifactReward in _reward.Artifacts)
                {
                    var item = CreateItemInstance();
                    // Artifacts are looked up in Settings.BaseArtifacts by id and shown with their
                    // amount.
                    item.Init(Settings.BaseArtifacts[artifactReward.Id], artifactReward.Amount);
                    AddItem(item);
                }
            }

            if (_reward.Champions != null && _reward.Champions.Count > 0)
            {
                for (int i = 0; i < _reward.Champions.Count; i++)
                {
                    var item = CreateItemInstance();
                    item.Init(App.GameFactory.CreateGameChampion(_reward.Champions[i].Champion.BaseId), _reward.Champions[i].Dust);
                    AddItem(item);
                }
            }

            // Gems, dust and coins are added only when greater than zero, matching RewardsCount.
            if (_reward.Gems > 0)
            {
                var item = CreateItemInstance();
                item.InitGems(_reward.Gems.HasValue ? _reward.Gems.Value : 0);
                AddItem(item);
            }

            if (_reward.Dust > 0)
            {
                var item = CreateItemInstance();
                item.InitDust(_reward.Dust.HasValue ? _reward.Dust.Value : 0);
                AddItem(item);
            }

            if (_reward.Coins > 0)
            {
                var item = CreateItemInstance();
                item.InitCoins(_reward.Coins.HasValue ? _reward.Coins.Value : 0);
                AddItem(item);
            }
        }
    }
}
