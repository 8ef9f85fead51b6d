using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Tutorials;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.Obelisk;
using Minonix.Client.Gui.Views.Popup.BuySlot;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Views.Screens.SelectChampion;
using Minonix.Client.Gui.Views.SelectChampion;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies;
using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Scripts.Core.Services;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GuardianComparers = Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Guardians;
using SpellComparers = Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Spells;
using ArtifactComparers = Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Artifacts;

namespace Client.Tests
{
    /// <summary>The deck builder's pool rules: each filter type's strategy and comparer as the pool lists pair them.</summary>
    public class CollectionRulesTests
    {
        private static int _nextId = 500;

        public CollectionRulesTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>Filter then sort, as FiltredPoolList does for the chosen filter type.</summary>
        private static List<string> Pool<T>(IEnumerable<T> cards, ICardFilterStrategy<T> filter, ICardComparer<T> comparer, Func<T, string> name)
        {
            var shown = cards.Where(filter.Available).ToList();
            shown.Sort(comparer.Compare);
            return shown.Select(name).ToList();
        }

        private static GameUnit Guardian(string name, int rarity, int level, bool available)
        {
            var id = _nextId++;
            var unit = new Unit { Id = id, Identifier = id, Evolves = new List<Evolve> { new Evolve { Order = 1, Rarity = rarity } } };
            return new GameUnit(unit, new UserUnit { Id = ObjectId.NewObjectId(), BaseId = id, Evolve = 1, Level = level }) { Name = name, Available = available };
        }

        private static GameSpell Spell(string name, int rarity, bool available)
        {
            var id = _nextId++;
            var spell = new Spell { Id = id, Identifier = "spell" + id, Name = name, Evolves = new List<SpellEvolve> { new SpellEvolve { Order = 1, Rarity = rarity } } };
            return new GameSpell(spell, 1, ObjectId.NewObjectId()) { Available = available };
        }

        [Fact]
        public void GuardianPoolShowsNewThenRarerThenHigherLevelAndLockedLastRarityUp()
        {
            var fresh = Guardian("new", 1, 1, true);
            NewCardsPublisher.Instance.SaveToCacheNewCard(fresh.Identifier.ToString(), SubscriberType.GuardiansType);
            var cards = new[]
            {
                Guardian("common", 1, 4, true), Guardian("lockedRare", 3, 1, false), Guardian("rareLow", 2, 1, true),
                fresh, Guardian("lockedCommon", 1, 1, false), Guardian("rareHigh", 2, 5, true)
            };

            Assert.Equal(new[] { "new", "rareHigh", "rareLow", "common", "lockedCommon", "lockedRare" },
                Pool(cards, new AllGuardianFilter(), new GuardianComparers.AllCardComparer(), g => g.Name));
            Assert.Equal(new[] { "lockedCommon", "lockedRare" },
                Pool(cards, new LockedGuardianFilter(), new GuardianComparers.LockedCardComparer(), g => g.Name));
        }

        [Fact]
        public void SpellPoolShowsNewThenRarerAndLockedLastRarityUp()
        {
            var fresh = Spell("new", 1, true);
            NewCardsPublisher.Instance.SaveToCacheNewCard(fresh.Identifier, SubscriberType.SpellsType);
            var cards = new[] { Spell("common", 1, true), Spell("lockedRare", 3, false), fresh, Spell("rare", 2, true), Spell("lockedCommon", 1, false) };

            Assert.Equal(new[] { "new", "rare", "common", "lockedCommon", "lockedRare" },
                Pool(cards, new AllSpellFilter(), new SpellComparers.AllCardComparer(), s => s.Name));
            Assert.Equal(new[] { "lockedCommon", "lockedRare" },
                Pool(cards, new LockedSpellFilter(), new SpellComparers.LockedCardComparer(), s => s.Name));
        }

        [Fact]
        public void ArtifactPoolShowsOwnedFirstRarerFirstAndLockedMeansNoneOwned()
        {
            var cards = new[]
            {
                new GameArtifact { Identifier = "noneRare", Rarity = 3, Count = 0 }, new GameArtifact { Identifier = "ownedCommon", Rarity = 1, Count = 5 },
                new GameArtifact { Identifier = "noneCommon", Rarity = 1, Count = 0 }, new GameArtifact { Identifier = "ownedRare", Rarity = 2, Count = 1 }
            };

            Assert.Equal(new[] { "ownedRare", "ownedCommon", "noneRare", "noneCommon" },
                Pool(cards, new AllArtifactFilter(), new ArtifactComparers.AllCardComparer(), a => a.Identifier));
            Assert.Equal(new[] { "noneRare", "noneCommon" },
                Pool(cards, new LockedArtifactFilter(), new ArtifactComparers.AllCardComparer(), a => a.Identifier));
        }
    }

    /// <summary>
    /// The collection jobs from their screens, popups, services and proxies, against the GameServer stand-in. The game is
    /// shared, so each test gives the player what it spends (on both sides, as a purchase would) and puts back the
    /// deck and champion it changes.
    /// </summary>
    [Collection("Started game")]
    public class CollectionJobsTests
    {
        private readonly StartedGame _game;

        public CollectionJobsTests(StartedGame game)
        {
            _game = game;
        }

        private IApp App { get { return _game.App; } }

        private IDataService Data { get { return _game.Injector.GetInstance<IDataService>(); } }

        private UserProfile Profile { get { return _game.Server.State.FindCharacter(App.UserData.CharacterId).Profile; } }

        private int Wallet(CurrencyType currency)
        {
            return App.UserInfo.Wallet.GetCurrencyValue(currency);
        }

        private void Grant(CurrencyType currency, int amount)
        {
            lock (_game.Server.State)
            {
                if (currency == CurrencyType.Coins) Profile.Coins += amount;
                else if (currency == CurrencyType.Gems) Profile.Gems += amount;
                else Profile.Dust += amount;
            }
            App.UserInfo.Wallet.AddCurrency(currency, amount);
        }

        private void GrantArtifacts(System.Collections.Generic.IEnumerable<EvolveArtifact> artifacts)
        {
            foreach (var artifact in artifacts)
            {
                lock (_game.Server.State)
                {
                    int had;
                    Profile.Artifacts.TryGetValue(artifact.ArtifactId, out had);
                    Profile.Artifacts[artifact.ArtifactId] = had + artifact.Amount;
                }
                App.UserInfo.Artifacts[artifact.ArtifactId] = App.UserInfo.GetArtifactsCount(artifact.ArtifactId) + artifact.Amount;
            }
        }

        /// <summary>The map shows a returning player the day's reward once it has loaded (and it may wait in its layer, over
        /// another screen's popups): it is put away, as at the start.</summary>
        private void PutAwayTheDaysReward(IViewManager views)
        {
            _game.RunUntil(() => views.GetCountViews() > 0, 1);
            views.CloseAllViews(true);
        }

        /// <summary>Runs frames until the program's callback has set the value.</summary>
        private T Await<T>(Action<Action<T>> call) where T : class
        {
            T result = null;
            var done = false;
            call(value => { result = value; done = true; });
            Assert.True(_game.RunUntil(() => done), "no answer");
            return result;
        }

        [Fact]
        public void DeckLeftOnTheDeckBuilderIsSentAndKeptAsTheChampionsDeck()
        {
            var navigation = _game.Injector.GetInstance<INavigationService>();
            _game.Injector.GetInstance<IViewManager>().CloseAllViews(true);
            var champion = App.UserInfo.UserChampions.CurrentChampion;
            var units = champion.UserChampion.Deck.Units.ToList();
            var screen = navigation.GetScreen<DeckBuilderScreenView>();
            // The deck of guardians the screen shows (a part of its prefab).
            var deck = (DeckView)typeof(DeckBuilderScreenView).GetField("_guardiansDeckView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            Func<List<ObjectId>> sent = () => { lock (_game.Server.State) return Profile.ChampionSlots.Single(x => x.ChampionId == champion.BaseId).Deck.Units.ToList(); };
            try
            {
                Assert.True(Host.Scenes.Tap("_decksButton"));
                Assert.True(Host.Scenes.Tap("_changeTabsView/toggleBtns[0]/uiItem"));
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && deck.Items.Length > 0 && screen.GuardiansList.isActiveAndEnabled));
                Assert.Equal(units, deck.UnitsInDeck.Select(g => g.Id));
                var moved = deck.UnitsInDeck[0];
                // The finger drags the first guardian out of the deck, to the right, onto the pool.
                var dragged = deck.Items[0].GuardianCard;
                var from = Camera.main.WorldToScreenPoint(dragged.GetComponent<Collider>().bounds.center);
                Host.Scenes.Drag(from.x, from.y, from.x + 600, from.y);
                Assert.Equal(units.Skip(1), deck.UnitsInDeck.Select(g => g.Id));
                Assert.False(screen.GuardiansList.Items.Single(x => x.isActiveAndEnabled && x.Guardian != null && x.Guardian.Id == moved.Id).Guardian.IsInDeck);
                // The card flies to its place in the pool.
                Assert.True(_game.RunUntil(() => dragged == null));
                Assert.True(Host.Scenes.Tap("_mapButton"));

                Assert.True(_game.RunUntil(() => sent().Count == units.Count - 1));
                Assert.Equal(units.Skip(1), sent());
                Assert.Equal(units.Skip(1), App.UserInfo.UserChampions.CurrentChampion.UserChampion.Deck.Units);
                Assert.Equal(units.Skip(1), Data.GetDeckGuardians(App.UserInfo.UserChampions.CurrentChampion).Select(g => g.Id));

                // And drags it from the pool back onto the deck, which takes it into its first free slot.
                Assert.True(Host.Scenes.Tap("_decksButton"));
                DeckGuardianCardView card = null;
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && deck.Items.Count(x => x.GuardianCard != null) == units.Count - 1
                    && (card = screen.GuardiansList.Items.SingleOrDefault(x => x.isActiveAndEnabled && x.Guardian != null && x.Guardian.Id == moved.Id)) != null));
                from = Camera.main.WorldToScreenPoint(card.GetComponent<Collider>().bounds.center);
                var to = Camera.main.WorldToScreenPoint(deck.Items[0].GetComponent<Collider>().bounds.center);
                Host.Scenes.Drag(from.x, from.y, to.x, to.y);
                Assert.Equal(units.Skip(1).Concat(new[] { moved.Id }), deck.UnitsInDeck.Select(g => g.Id));
                Assert.True(Host.Scenes.Tap("_mapButton"));
                Assert.True(_game.RunUntil(() => sent().Count == units.Count));
                Assert.Equal(units.Skip(1).Concat(new[] { moved.Id }), sent());
            }
            finally
            {
                navigation.Navigate(navigation.GetScreen<MapScreenView>());
            }
        }

        [Fact]
        public void AChampionDraggedOntoTheCurrentOnesSlotTakesItAndASlotIsBoughtForItsPrice()
        {
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var views = _game.Injector.GetInstance<IViewManager>();
            var champions = App.UserInfo.UserChampions;
            var oldChampion = champions.CurrentChampion.BaseId;
            var newChampion = champions.Champions.Keys.First(id => champions.Champions[id].UserChampion.UserChampionSlot == null);
            var screen = navigation.GetScreen<SelectChampionScreenView>();
            var selector = (ChampionSelector)typeof(SelectChampionScreenView).GetField("_championSelector", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            var pool = (ChampionsPoolList)typeof(SelectChampionScreenView).GetField("_championsPoolList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            PutAwayTheDaysReward(views);
            try
            {
                Assert.True(Host.Scenes.Tap("_decksButton"));
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is DeckBuilderScreenView));
                Assert.True(Host.Scenes.Tap("_championCardView"));
                ChampionCardSlotView card = null;
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen
                    && (card = pool.Items.FirstOrDefault(x => x.isActiveAndEnabled && x.ChampionData.GameChampion.BaseId == newChampion)) != null));

                // The finger drags the champion's card from the pool onto the current champion's slot (a free swap).
                var slot = selector.ChampionSelectorItems.Single(x => x.CurrentItemData.Champion != null && x.CurrentItemData.Champion.BaseId == oldChampion);
                var from = Camera.main.WorldToScreenPoint(card.GetComponent<Collider>().bounds.center);
                var to = Camera.main.WorldToScreenPoint(slot.DropArea.GetComponent<Collider>().bounds.center);
                Host.Scenes.Drag(from.x, from.y, to.x, to.y);
                Assert.True(_game.RunUntil(() => champions.CurrentChampion.BaseId == newChampion));
                Assert.Null(champions.Champions[oldChampion].UserChampion.UserChampionSlot);
                lock (_game.Server.State)
                    Assert.Equal(newChampion, Profile.ChampionSlots.Single(x => x.IsCurrent).ChampionId);

                // Then taps the slot for sale and buys it in its popup.
                var slotPrice = champions.PlayerChampionSlots.First(x => x.SlotPrice > 0).SlotPrice;
                var slots = champions.ChampionsSlot.Count;
                Grant(CurrencyType.Gems, slotPrice);
                var gems = Wallet(CurrencyType.Gems);
                var serverGems = Profile.Gems;
                var open = selector.ChampionSelectorItems.Count(x => !x.CurrentItemData.IsLocked);
                var forSale = selector.ChampionSelectorItems.FindIndex(x => x.CurrentItemData.SlotPrice > 0);
                PutAwayTheDaysReward(views);
                Assert.True(Host.Scenes.Tap("SelectChampionScreenView/_tk2dUiItem " + (forSale + 1)));
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("BuySlotPopup") && Host.Scenes.Tap("_buyButton")));
                Assert.True(_game.RunUntil(() => champions.ChampionsSlot.Count == slots + 1 && !views.IsViewActiveAndEnabled("BuySlotPopup")));
                Assert.Equal(Profile.BoughtChampionSlots, champions.BoughtChampionSlots);
                Assert.Equal(gems - slotPrice, Wallet(CurrencyType.Gems));
                Assert.Equal(serverGems - slotPrice, Profile.Gems);
                // The screen shows one more open slot, and an empty one on its page.
                Assert.True(_game.RunUntil(() => selector.ChampionSelectorItems.Count(x => !x.CurrentItemData.IsLocked) == open + 1
                    && selector.ChampionSelectorItems[selector.CurrentPage].CurrentItemData.IsEmptySlot));
            }
            finally
            {
                views.CloseAllViews(true);
                navigation.Navigate(navigation.GetScreen<MapScreenView>());
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
                // The old champion back in its slot, free as the card of a champion with no slot.
                if (champions.CurrentChampion.BaseId != oldChampion)
                    Await<object>(done => Data.SelectChampion(oldChampion, newChampion, 0, () => done(null), reason => Assert.Fail(reason.ToString())));
            }
        }

        [Fact]
        public void UpgradeTakesThePreviewedCostAndEvolveUsesTheArtifacts()
        {
            var unit = App.UserInfo.Units.Values.First(u => u.BaseId == 2 && u.EvolveIndex == 1);
            var settings = App.Settings.BaseWeightsSettings;
            while (!App.UserInfo.Units[unit.Id].IsMaxLevel(settings))
            {
                var level = App.UserInfo.Units[unit.Id].Level;
                var preview = Await<GetUnitUpgradeInfoSuccess>(done => Data.GetUnitDataForUpgrade(unit.Id, done));
                Grant(CurrencyType.Coins, preview.Coins);
                Grant(CurrencyType.Dust, preview.Dust);
                var coins = Wallet(CurrencyType.Coins);
                var dust = Wallet(CurrencyType.Dust);
                var serverCoins = Profile.Coins;
                var serverDust = Profile.Dust;

                var upgraded = Await<GameUnit>(done => Data.UpgradeUnit(unit.Id, preview.Dust, preview.Coins, done));

                Assert.Equal(level + 1, preview.Unit.Level);
                Assert.Equal(level + 1, App.UserInfo.Units[unit.Id].Level);
                Assert.Equal(preview.Unit.Atk, upgraded.Atk);
                Assert.Equal(coins - preview.Coins, Wallet(CurrencyType.Coins));
                Assert.Equal(dust - preview.Dust, Wallet(CurrencyType.Dust));
                Assert.Equal(serverCoins - preview.Coins, Profile.Coins);
                Assert.Equal(serverDust - preview.Dust, Profile.Dust);
            }

            var next = Await<GetUnitUpgradeInfoSuccess>(done => Data.GetNextEvolveUserUnit(unit.Id, done));
            // As EvolveScreen: the materials are those listed on the evolve the unit leaves.
            var artifact = App.UserInfo.Units[unit.Id].CurrentEvolve.Artifacts.Single();
            GrantArtifacts(new[] { artifact });
            Grant(CurrencyType.Coins, next.Coins);
            var had = App.UserInfo.GetArtifactsCount(artifact.ArtifactId);
            var serverHad = Profile.Artifacts[artifact.ArtifactId];

            var evolved = Await<GameUnit>(done => Data.EvolveUnit(unit.Id, new List<EvolveArtifact> { artifact }, done));

            Assert.Equal(2, evolved.EvolveIndex);
            Assert.Equal(next.Unit.Hp, App.UserInfo.Units[unit.Id].Hp);
            Assert.Equal(had - artifact.Amount, App.UserInfo.GetArtifactsCount(artifact.ArtifactId));
            Assert.Equal(serverHad - artifact.Amount, Profile.Artifacts[artifact.ArtifactId]);
        }

        [Fact]
        public void SpellEvolvesOnItsScreenForTheCostItAsked()
        {
            var spell = App.UserInfo.Spells.Values.First(x => !x.IsMaxEvolve());
            var artifact = spell.CurrentEvolve.Artifacts.Single();
            GrantArtifacts(new[] { artifact });
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var map = navigation.GetScreen<MapScreenView>();
            if (NavigationService.Instance.Navigator.History.Count == 0)
                navigation.Navigate(map);
            // As the deck builder opens a spell that can evolve.
            var screen = navigation.GetScreen<EvolveSpellScreenView>();
            screen.Initialize(spell);
            navigation.Navigate(screen);
            try
            {
                var button = screen.GetComponentsInChildren<EvolveButton>(true).Single();
                Assert.True(_game.RunUntil(() => button.Cost > 0));
                var cost = App.UserInfo.SpellEvolvePrices[spell.Id];
                Grant(CurrencyType.Coins, cost);
                var coins = Wallet(CurrencyType.Coins);
                var serverCoins = Profile.Coins;
                var had = App.UserInfo.GetArtifactsCount(artifact.ArtifactId);
                var serverHad = Profile.Artifacts[artifact.ArtifactId];

                button.SimulateClick();

                Assert.True(_game.RunUntil(() => App.UserInfo.Spells[spell.Id].EvolveIndex == spell.EvolveIndex + 1));
                Assert.Equal(cost, button.Cost);
                Assert.Equal(coins - cost, Wallet(CurrencyType.Coins));
                Assert.Equal(serverCoins - cost, Profile.Coins);
                Assert.Equal(had - artifact.Amount, App.UserInfo.GetArtifactsCount(artifact.ArtifactId));
                Assert.Equal(serverHad - artifact.Amount, Profile.Artifacts[artifact.ArtifactId]);
            }
            finally
            {
                navigation.Navigate(map);
            }
        }

        [Fact]
        public void CardDetailsShowTheCardsStatsAndFindItNamesTheMissionQuestLeagueAndPvpChestButNotTheTutorial()
        {
            // As the deck builder opens a spell's details.
            var views = _game.Injector.GetInstance<IViewManager>();
            var owned = App.UserInfo.Spells.Values.First();
            views.SetView("SpellCardDetailsPopup", new SpellDetailsVO { GameSpell = owned, IsCanEvolve = true, CanShowCardPiecesCounter = true });
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("SpellCardDetailsPopup")));
            var shown = views.GetView("SpellCardDetailsPopup").GetComponentsInChildren<Text>(true).GroupBy(t => t.name).ToDictionary(g => g.Key, g => g.First().text);
            views.CloseAllViews();
            Assert.Equal(owned.Name, shown["Name"]);
            Assert.Equal(owned.CurrentEvolve.ManaCost.ToString(), shown["ManaCost"]);

            var progress = App.UserInfo.CampaignProgress;

            // Unit 1 drops in mission 2001 of the second campaign and in the gold league's progress chest.
            var places = progress.GetFindElementIns<Unit>(1);
            // Unit 3 drops in mission 1001 too, but that is in the first (tutorial) campaign.
            var unit = progress.GetFindElementIns<Unit>(3).Single();
            var spell = progress.GetFindElementIns<Spell>(3).Single();

            Assert.Equal(2, places.Count);
            Assert.Equal(2001, ((FindElementInMission)places[0]).Missions.Single().Id);
            Assert.Equal("gold", ((FindElementInPvpChest)places[1]).League.Identifier);
            Assert.Equal(102, ((FindElementInQuest)unit).Quest.Id);
            Assert.True(((FindElementInQuest)unit).Locked);
            Assert.Equal("silver", ((FindElementInPvp)spell).League.Identifier);
            Assert.Empty(progress.GetFindElementIns<Unit>(2));
        }

        /// <summary>
        /// A finger put down on the pool's card and lifted (the Host's press and release at its screen point) opens its
        /// details popup, which shows a find-it page for each place where the card is found, in order.
        /// </summary>
        private void ShowDetails(Component card, string popup, IEnumerable<IFindElementIn> places)
        {
            var views = _game.Injector.GetInstance<IViewManager>();
            var point = Camera.main.WorldToScreenPoint(card.GetComponent<Collider>().bounds.center);
            Host.Scenes.Press(point.x, point.y);
            _game.RunFrames(2);
            Host.Scenes.Release();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled(popup)));
            var pages = views.GetView(popup).GetComponentsInChildren<strange.extensions.mediation.impl.View>(true)
                .Where(v => v.GetType().Namespace.StartsWith("Minonix.Client.Gui.Views.New.FindIt.FindIn")).Select(v => v.GetType().Name);
            Assert.Equal(places.Select(x => x.GetType().Name.Replace("Element", "") + "View"), pages);
        }

        /// <summary>Whether the finger can reach the card where the list shows it.</summary>
        private static bool OnScreen(Component card)
        {
            var point = Camera.main.WorldToScreenPoint(card.GetComponent<Collider>().bounds.center);
            return point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height
                && UnityEngine.Physics.UnderPointer(point) == card.gameObject;
        }

        [Fact]
        public void TheFindItOfALockedCardNamesItsPlacesAndJumpsToThem()
        {
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var views = _game.Injector.GetInstance<IViewManager>();
            var progress = App.UserInfo.CampaignProgress;
            var screen = navigation.GetScreen<DeckBuilderScreenView>();
            views.CloseAllViews(true);
            try
            {
                Assert.True(Host.Scenes.Tap("_decksButton"));
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && screen.GuardiansList.Items.Count > 0));
                Assert.True(Host.Scenes.Tap("_changeTabsView/toggleBtns[1]/uiItem"));
                Assert.True(_game.RunUntil(() => screen.SpellsList.isActiveAndEnabled && screen.SpellsList.Items.Count > 0));
                _game.RunFrames(5);

                // A spell not found yet (the game is shared: the first one locked) is a league's reward: the league's
                // page jumps to the PvP screen. Its buttons take a tap once the popup has appeared.
                var spell = screen.SpellsList.Items.FirstOrDefault(x => x.isActiveAndEnabled && x.GameSpell != null && !x.GameSpell.Available && OnScreen(x));
                if (spell != null)
                {
                    var places = progress.GetFindElementIns<Spell>(spell.GameSpell.BaseId);
                    ShowDetails(spell, "LockedSpellCardDetailsPopup", places);
                    Assert.Contains(places, x => x is FindElementInPvp);
                    Assert.True(_game.RunUntil(() => !(views.IsViewActiveAndEnabled("LockedSpellCardDetailsPopup") && Host.Scenes.Tap("_pvpButton"))
                        && navigation.Navigator.GetCurrent() is PvpScreenView));
                    return;
                }

                // Else a guardian not found yet: its obelisk button leads to the obelisks (to their tutorial instead, while
                // it is not done).
                Assert.True(Host.Scenes.Tap("_changeTabsView/toggleBtns[0]/uiItem"));
                Assert.True(_game.RunUntil(() => screen.GuardiansList.isActiveAndEnabled));
                var guardian = screen.GuardiansList.Items.FirstOrDefault(x => x.isActiveAndEnabled && x.Guardian != null && !x.Guardian.Available && OnScreen(x));
                Assert.True(guardian != null, "no card is locked");
                ShowDetails(guardian, "LockedGuardianCardDetailsPopup", progress.GetFindElementIns<Unit>(guardian.Guardian.BaseId));
                Assert.True(_game.RunUntil(() => !(views.IsViewActiveAndEnabled("LockedGuardianCardDetailsPopup") && Host.Scenes.Tap("_getInObeliskButton"))
                    && (navigation.Navigator.GetCurrent() is ObelisksScreenView || !App.UserInfo.IsTutorialComplete(TutorialGroup.Obelisk))));
            }
            finally
            {
                views.CloseAllViews(true);
                navigation.Navigate(navigation.GetScreen<MapScreenView>());
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
        }

        [Fact]
        public void TwoObeliskDrawsInARowEachShowTheirCardForItsPrice()
        {
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var views = _game.Injector.GetInstance<IViewManager>();
            var screen = navigation.GetScreen<ObelisksScreenView>();
            PutAwayTheDaysReward(views);
            Grant(CurrencyType.Gems, 100);
            Grant(CurrencyType.Coins, 1000);
            try
            {
                Assert.True(Host.Scenes.Tap("_obelisksButton"));
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && screen.ObelisksListView.Items.Any()));
                for (var draw = 0; draw < 2; draw++)
                {
                    var cards = App.UserInfo.Units.Count + App.UserInfo.Spells.Count;
                    var gems = Wallet(CurrencyType.Gems);
                    var coins = Wallet(CurrencyType.Coins);
                    PutAwayTheDaysReward(views);
                    // The finger taps the spin button of an obelisk that still holds a card the player lacks (a row
                    // not drawn from keeps its button after the other's draw gave it its last card); its wheel spins
                    // until the card drawn comes round and its details show.
                    var shown = screen.ObelisksListView.Items.Where(x => x.SpinButton.gameObject.activeInHierarchy).ToList();
                    var lacking = shown.FindIndex(x => (x.CurrentObelisk.Units ?? new List<UserUnit>()).Any(u => !Profile.Units.Any(o => o.BaseId == u.BaseId && o.Evolve >= u.Evolve))
                        || (x.CurrentObelisk.Spells ?? new List<UserSpell>()).Any(u => !Profile.Spells.Any(o => o.BaseId == u.BaseId && o.Evolve >= u.Evolve)));
                    Assert.True(lacking >= 0, "no obelisk holds a card to find");
                    Assert.True(Host.Scenes.Tap("_spinButton " + (lacking + 1)));
                    // A second tap before the server answers draws no second card.
                    Host.Scenes.Tap("_spinButton " + (lacking + 1));
                    ObeliskView row = null;
                    Assert.True(_game.RunUntil(() => (row = screen.ObelisksListView.Items.SingleOrDefault(x => x.StopButton.gameObject.activeSelf)) != null));
                    Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ObeliskGuardianDetails") || views.IsViewActiveAndEnabled("ObeliskSpellDetails"), 30), "draw " + draw);
                    Assert.Equal(cards + 1, App.UserInfo.Units.Count + App.UserInfo.Spells.Count);
                    var gem = row.CurrentObelisk.Currency == Currency.Gems;
                    Assert.Equal(gem ? gems - row.CurrentObelisk.Price : gems, Wallet(CurrencyType.Gems));
                    Assert.Equal(gem ? coins : coins - row.CurrentObelisk.Price, Wallet(CurrencyType.Coins));

                    Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_closeButton")));
                    Assert.True(_game.RunUntil(() => views.GetCountViews() == 0 && screen.ObelisksListView.isActiveAndEnabled));
                }
            }
            finally
            {
                views.CloseAllViews(true);
                navigation.Navigate(navigation.GetScreen<MapScreenView>());
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
        }

        [Fact]
        public void ADrawnDuplicateTurnsIntoDustAndANewCardJoinsTheCollection()
        {
            var obelisks = _game.Injector.GetInstance<IObeliskProxy>();
            var spell = new UserSpell { Id = ObjectId.NewObjectId(), BaseId = 3, Evolve = 1 };
            var units = App.UserInfo.Units.Count;
            var dust = Wallet(CurrencyType.Dust);
            // The server's side of this answer: the unit was a duplicate paid out as dust, the spell is new.
            lock (_game.Server.State)
            {
                Profile.Dust += 30;
                Profile.Spells.Add(spell);
            }

            var result = (ObeliskDrawResult)obelisks.GetType().GetMethod("GetResult", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(obelisks, new object[] { new DrawObeliskSuccess { Unit = new UnitAddedResult { Dust = 30 }, Spell = new SpellAddedResult { Spell = spell } } });

            Assert.Null(result.Guardian);
            Assert.Equal(30, result.Dust);
            Assert.Equal(dust + 30, Wallet(CurrencyType.Dust));
            Assert.Equal(units, App.UserInfo.Units.Count);
            Assert.Same(result.Spell, App.UserInfo.Spells[spell.Id]);
        }
    }
}
