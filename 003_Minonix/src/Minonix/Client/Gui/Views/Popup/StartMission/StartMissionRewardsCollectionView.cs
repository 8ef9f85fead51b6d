/*
 * Builds the row of reward cards shown when starting a mission from a GetMissionRewardInfoSuccess
 * message. Init clears the list, then adds cards in a fixed order: artifacts, units, spells, gems,
 * dust, coins, champions. Each card is instantiated from a serialized prefab, then parented here,
 * scaled and wired to ItemClicked by AddItem. When the mission is completed, each artifact, unit,
 * spell and champion card also gets an info flag with its drop chance and whether the stars earned
 * cover the loot's stars. Artifact, unit and spell cards report loading through
 * OnRewardCardLoaded, and LoadAssetsSignal fires once they are all loaded, or at once if there are
 * none. Cards are then placed using the CardPositions layout for their count.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using Scripts.Common;
using UnityEngine;
using BaseGameSpell = Motor.Protocol.Messages.BaseGameSpell;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class StartMissionRewardsCollectionView : View
    {
        /// <summary>
        /// Uniform local scale given to every card by the one-argument AddItem; champion cards
        /// override it with 0.88.
        /// </summary>
        private const float ScaleKoefficientForCards = 0.55f;

        [SerializeField]
        [UsedImplicitly]
        private GuardianCardView _guardianCardPrefab;

        [SerializeField]
        [UsedImplicitly]
        private SpellCardView _spellCardPrefab;

        [SerializeField]
        [UsedImplicitly]
        private ArtifactCardView _artifactCardPrefab;

        [SerializeField]
        [UsedImplicitly]
        private RewardCardView _rewardCardViewPrefab;

        [SerializeField]
        [UsedImplicitly]
        private ChampionRewardCardView _championCardViewPrefab;

        [SerializeField]
        [UsedImplicitly]
        private MissionRewardInfoFlag _missionRewardInfoFlagPrefab;

        /// <summary>
        /// When false, dust gets no card even if the reward has a non-zero MaxDust.
        /// </summary>
        [SerializeField]
        [UsedImplicitly]
        private bool _dustAsCards;

        /// <summary>
        /// When false, coins get no card even if the reward has a non-zero MaxCoins.
        /// </summary>
        [SerializeField]
        [UsedImplicitly]
        private bool _goldAsCards;

        /// <summary>
        /// Counts OnRewardCardLoaded calls; compared against _rewardCardToLoadCount to decide when
        /// LoadAssetsSignal fires.
        /// </summary>
        private int _loadedRewardCount;

        /// <summary>
        /// Number of cards whose load is awaited. Only artifact, unit and spell cards add to it, so
        /// resource and champion cards never hold back LoadAssetsSignal.
        /// </summary>
        private int _rewardCardToLoadCount;

        private GetMissionRewardInfoSuccess _reward;

        /// <summary>
        /// Stars earned on the mission, used as a bit mask when deciding whether a loot entry
        /// counts as dropped.
        /// </summary>
        private MissionStar _missionStar;

        /// <summary>
        /// When true, the Fill methods attach a MissionRewardInfoFlag to each card they create.
        /// </summary>
        private bool _missionCompleted;
	    /// <summary>
	    /// Fired when all counted cards have loaded their assets, or directly from Init when there
	    /// are none to wait for.
	    /// </summary>
	    public readonly strange.extensions.signal.impl.Signal LoadAssetsSignal = new strange.extensions.signal.impl.Signal();

        public event Action<BaseScrollViewItem> ItemClicked;

        /// <summary>
        /// Layouts keyed by card count: CardPositions[n][i] is the transform whose local position
        /// card i takes when n cards are shown. It needs an entry for each count that reaches
        /// ItemPositioning, with at least that many transforms.
        /// </summary>
        public Dictionary<int, Transform[]> CardPositions 
        { 
            get; 
            set; 
        }

        public List<BaseScrollViewItem> Items 
        { 
            get; 
            private set; 
        }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        /// <summary>
        /// Items must already exist, so this runs after Awake. Cards from an earlier Init are only
        /// removed from the list here, not destroyed; OnDisable destroys them. reward is read
        /// without a null check, so it must be non-null.
        /// </summary>
        public void Init(GetMissionRewardInfoSuccess reward, MissionStar missionStar, bool missionCompleted)
        {
            Items.Clear();
            _reward = reward;
            _missionStar = missionStar;
            _missionCompleted = missionCompleted;

            FillArtifacts(_reward.Artifacts);
            FillUnits(_reward.Units);
            FillSpell(_reward.Spells);

            // Gems get a card whenever they are non-zero, while dust and coins also need their
            // serialized flags. All three reuse InitGemsReward and differ only in the
            // ClickableTextType passed.
            if (_reward.Gems != 0)
            {
                var item = CreateItemInstace<RewardCardView>();
                item.InitGemsReward(_reward.Gems, (int)ClickableTextType.Gem);
                AddItem(item);
            }

            if (_reward.MaxDust != 0 && _dustAsCards)
            {
                var item = CreateItemInstace<RewardCardView>();
                item.InitGemsReward(_reward.MaxDust, (int)ClickableTextType.Dust);
                AddItem(item);
            }

            if (_reward.MaxCoins != 0 && _goldAsCards)
            {
                var item = CreateItemInstace<RewardCardView>();
                item.InitGemsReward(_reward.MaxCoins, (int)ClickableTextType.Coin);
                AddItem(item);
            }

            FillChampions(_reward.Champions);

            // With no artifact, unit or spell cards, nothing will call OnRewardCardLoaded, so the
            // signal is dispatched here instead.
            if (_rewardCardToLoadCount == 0)
            {
                LoadAssetsSignal.Dispatch();
            }

            // Layouts cover at most three cards. With four or more, the error is logged and the
            // cards keep the position they had after parenting.
            if (Items.Count > 3)
            {
                Debug.LogError(" More than three reward for mission ");
                return;
            }

            ItemPositioning();
        }

        /// <summary>
        /// Cards in this row are neither checkable nor draggable. Adding ItemClicked to OnItemClick
        /// copies the event's current delegate, so handlers subscribed to ItemClicked after this
        /// call are not reached from this card.
        /// </summary>
        public void AddItem(BaseScrollViewItem item)
        {
            item.IsCheckable = false;
            item.IsDraggable = false;
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one * ScaleKoefficientForCards;
            item.OnItemClick += ItemClicked;
            Items.Add(item);
        }

        /// <summary>
        /// Champion cards use this to get a larger scale: 0.88 instead of 0.55.
        /// </summary>
        public void AddItem(BaseScrollViewItem item, float koefficient)
        {
            AddItem(item);
            item.transform.localScale = Vector3.one * koefficient;
        }

        /// <summary>
        /// Items is created here rather than in Init, which assumes it already exists.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Items = new List<BaseScrollViewItem>();
        }

        /// <summary>
        /// Artifacts whose Id is missing from Settings.BaseArtifacts are skipped without a card and
        /// are not counted for loading.
        /// </summary>
        private void FillArtifacts(List<MissionLootArtifact> artifacts)
        {
            if (artifacts == null)
            {
                return;
            }

            foreach (var missionLootArtifact in artifacts)
            {
                Artifact artifact;

                if (Settings.BaseArtifacts.TryGetValue(missionLootArtifact.Id, out artifact))
                {
                    var item = CreateItemInstace<ArtifactCardView>();
                    // Subscribing before Init means a load that finishes inside Init is still
                    // reported.
                    item.LoadAssetsSignal.AddOnce(OnRewardCardLoaded);
                    // The game artifact combines the static artifact data with the loot amount as
                    // Count.
                    var gameArtifact = new GameArtifact
                    {
                        Id = artifact.Id,
                        Identifier = artifact.Identifier,
                        Rarity = artifact.Rarity,
                        BuyPriceInGems = artifact.BuyPriceInGems,
                        Count = missionLootArtifact.Amount
                    };
                    item.Init(gameArtifact, true);

                    if (_missionCompleted)
                    {
                        // IsDropped needs every star bit of the loot entry to be set in
                        // _missionStar. If an entry requires stars A and B and only A was earned,
                        // the mask gives A, which is not A|B, so it is not dropped. Entries with
                        // MissionStar.None are never marked dropped.
                        AddFlag(item.transform, new MissionRewardInfoModel
                                                {
                                                    DropChance = missionLootArtifact.DropChance,
                                                    IsArtifact = true,
                                                    IsDropped = missionLootArtifact.Stars != MissionStar.None && (_missionStar & missionLootArtifact.Stars) == missionLootArtifact.Stars
                                                });
                    }

                    AddItem(item);
                    _rewardCardToLoadCount++;
                }
            }

        }

        /// <summary>
        /// Each unit entry becomes a guardian card built by the game factory from its id, evolve
        /// and level. The flag's Fragments are read from the card's Guardian after Init.
        /// </summary>
        private void FillUnits(List<MissionLootUnit> units)
        {
            if (units == null)
            {
                return;
            }

            foreach (var unit in units)
            {
                var item = CreateItemInstace<GuardianCardView>();
                item.LoadAssetsSignal.AddOnce(OnRewardCardLoaded);
                item.Init(App.GameFactory.CreateGameUnit(unit.Id, unit.Evolve, unit.Level)); 

                if (_missionCompleted)
                {
                    AddFlag(item.transform, new MissionRewardInfoModel
                                            {
                                                DropChance = unit.DropChance,
                                                Fragments = item.Guardian.Fragments,
                                                IsDropped = unit.Stars != MissionStar.None && (_missionStar & unit.Stars) == unit.Stars
                                            });
                }

                AddItem(item);
                _rewardCardToLoadCount++;
            }
        }

        private void FillSpell(List<MissionLootSpell> spells)
        {
            if (spells == null)
            {
                return;
            }

            foreach (var missionLootSpell in spells)
            {
                // Spells with zero drop chance get no card; the other reward kinds are shown
                // whatever their chance.
                if (missionLootSpell.DropChance == 0)
                {
                    continue;
                }

                var item = CreateItemInstace<SpellCardView>();
                var userSpell = new UserSpell
                {
                    BaseId = missionLootSpell.Id,
                    Evolve = missionLootSpell.Evolve
                };
                item.LoadAssetsSignal.AddOnce(OnRewardCardLoaded);
                item.Init(App.GameFactory.CreateGameSpell(userSpell));

                if (_missionCompleted)
                {
                    AddFlag(item.transform, new MissionRewardInfoModel
                    {
                        DropChance = missionLootSpell.DropChance,
                        Fragments = item.Spell.Fragments,
                        IsDropped = missionLootSpell.Stars != MissionStar.None && (_missionStar & missionLootSpell.Stars) == missionLootSpell.Stars
                    });
                }

                AddItem(item);
                _rewardCardToLoadCount++;
            }
        }

        /// <summary>
        /// Champion cards are not subscribed to load signals and are not counted in
        /// _rewardCardToLoadCount.
        /// </summary>
        private void FillChampions(List<MissionLootChampion> championsLoot)
        {
            if(championsLoot == null || championsLoot.Count <= 0)
            {
                return;
            }

            for (var i = 0; i < championsLoot.Count; i++)
            {
                var item = CreateItemInstace<ChampionRewardCardView>();
                item.Init(App.GameFactory.CreateGameChampion(championsLoot[i].Id));
                AddItem(item, .88f);
                if (_missionCompleted)
                {
                    AddFlag(item.transform, new MissionRewardInfoModel
                                            {
                                                DropChance = championsLoot[i].DropChance,
                                                Fragments = item.Champion.Fragments,
                                                IsDropped = championsLoot[i].Stars != MissionStar.None && (_missionStar & championsLoot[i].Stars) == championsLoot[i].Stars
                                            });

                }
            }
        }

        /// <summary>
        /// Picks the serialized prefab matching T and returns the instantiated copy; any other T
        /// logs an error and returns null. Instantiate on a component prefab returns that component
        /// type, so the as T cast succeeds for the listed types.
        /// </summary>
        private T CreateItemInstace<T>() where T : BaseScrollViewItem
        {
            if (typeof(T) == typeof(GuardianCardView))
            {
                var result = Instantiate(_guardianCardPrefab) as T;
                return result;
            }

            if (typeof(T) == typeof(SpellCardView))
            {
                var result = Instantiate(_spellCardPrefab) as T;
                return result;
            }

            if (typeof(T) == typeof(ArtifactCardView))
            {
                var result = Instantiate(_artifactCardPrefab) as T;
                return result;
            }

            if (typeof(T) == typeof(RewardCardView))
            {
                var result = Instantiate(_rewardCardViewPrefab) as T;
                return result;
            }

            if (typeof(T) == typeof(ChampionRewardCardView))
            {
                var result = Instantiate(_championCardViewPrefab) as T;
                return result;
            }

            Debug.LogError("Invalid type.");
            return null;
        }

        /// <summary>
        /// With 2 cards, card 0 goes to CardPositions[2][0] and card 1 to CardPositions[2][1]; only
        /// local positions are copied.
        /// </summary>
        private void ItemPositioning()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].transform.localPosition = CardPositions[Items.Count][i].localPosition;
            }
        }

        /// <summary>
        /// The flag becomes a child of the card, offset 0.4 along x in the card's local space, so
        /// it moves and scales with the card.
        /// </summary>
        private void AddFlag(Transform parentTransform, MissionRewardInfoModel missionRewardInfoModel)
        {
            var missionRewardInfoFlag = Instantiate(_missionRewardInfoFlagPrefab);
            missionRewardInfoFlag.transform.parent = parentTransform;
            missionRewardInfoFlag.transform.localPosition = new Vector3(.4f, 0f, 0f);
            missionRewardInfoFlag.InitializeFlagInfo(missionRewardInfoModel);
        }

        /// <summary>
        /// Dispatches once the loaded count reaches the number of counted cards; with three counted
        /// cards, the third report triggers it.
        /// </summary>
        private void OnRewardCardLoaded()
        {
            _loadedRewardCount++;
            if (_loadedRewardCount >= _rewardCardToLoadCount)
            {
                LoadAssetsSignal.Dispatch();
            }
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Destroy(Items[i].gameObject);
            }
            Items.Clear();
        }
    }
}
