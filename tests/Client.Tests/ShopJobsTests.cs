using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.AsyncToken;
using Minonix.Client.Core.Market;
using Minonix.Client.Factory;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Views.Hud;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup.EnterPromoCodePopup;
using Minonix.Client.Gui.Views.Popup.MailBox;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Market.Items;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Store;
using Motor.Model;
using Motor.Model.Settings;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Client.Tests
{
    /// <summary>The shop rules that need no started game: pack contents and prices, and the pack offered for a shortfall.</summary>
    public class ShopRulesTests
    {
        private static CommonPack Pack(int id, Price price, params GameItem[] items)
        {
            return new CommonPack { Id = id, MarketType = MarketType.Coins, Price = price, Items = new List<GameItem>(items) };
        }

        private static CommonPack GemPack(int id, int gems, string productId)
        {
            return Pack(id, new DollarsPrice { Amount = gems * 2, ProductId = productId }, new GemsGameItem { Amount = gems });
        }

        [Fact]
        public void APackShowsItsContentsAndPrice()
        {
            var coins = Pack(2, new GemsPrice { Amount = 10 }, new CoinsGameItem { Amount = 500, Bonus = 50 });
            var gems = GemPack(1, 100, "gems_100");
            var mixed = Pack(3, new GemsPrice { Amount = 30 }, new CoinsGameItem { Amount = 100 }, new DustGameItem { Amount = 40, Bonus = 5 });

            Assert.True(coins.IsContainsType(MarketItemType.Coins));
            Assert.False(coins.IsContainsType(MarketItemType.Gems));
            Assert.Equal(550, coins.GetAmount(MarketItemType.Coins, true, true));
            Assert.Equal(500, coins.GetAmount(MarketItemType.Coins, true, false));
            Assert.Equal(50, coins.GetAmount(MarketItemType.Coins, false, true));
            Assert.Equal(45, mixed.GetAmount(MarketItemType.Dust, true, true));

            Assert.Equal(MarketItemType.Coins, coins.GetPaymentItemType());
            Assert.Equal(MarketItemType.Gems, gems.GetPaymentItemType());
            Assert.Null(mixed.GetPaymentItemType());

            Assert.Equal(10, ((MarketPack)coins).GetPrice().Amount);
            Assert.IsType<GemsPrice>(((MarketPack)coins).GetPrice());
            Assert.Null(((MarketPack)coins).GetProductId());
            Assert.Equal("gems_100", ((MarketPack)gems).GetProductId());
        }

        [Fact]
        public void AShortfallIsCoveredByAnAffordablePackOrElseByAGemPack()
        {
            var settings = new Settings(null);
            foreach (var pack in new[]
            {
                GemPack(1, 100, "gems_100"),
                Pack(2, new GemsPrice { Amount = 10 }, new CoinsGameItem { Amount = 500 }),
                Pack(3, new GemsPrice { Amount = 40 }, new CoinsGameItem { Amount = 2000, Bonus = 500 }),
                GemPack(4, 300, "gems_300"),
                Pack(5, new GemsPrice { Amount = 10 }, new DustGameItem { Amount = 100 })
            })
            {
                settings.Payments.Add(pack.Id, pack);
            }
            var proxy = new PurchaseProxy { Settings = settings };

            // Affordable with the gems in hand: the first pack that covers the shortfall.
            Assert.Equal(2, proxy.GetProductForBuy(MarketItemType.Coins, 400, 50).Id);
            Assert.Equal(3, proxy.GetProductForBuy(MarketItemType.Coins, 2400, 50).Id);
            // Too few gems for the coin pack (40 - 20 = 20 short): the gem pack that covers those 20.
            Assert.Equal(1, proxy.GetProductForBuy(MarketItemType.Coins, 2400, 20).Id);
            // Gems themselves: the first gem pack that covers the shortfall.
            Assert.Equal(4, proxy.GetProductForBuy(MarketItemType.Gems, 250, 0).Id);
            // No pack holds that much: the biggest gem pack.
            Assert.Equal(4, proxy.GetProductForBuy(MarketItemType.Coins, 10000, 0).Id);
        }
    }

    /// <summary>Shop, energy, chests, promo codes and the mailbox through the program as it is joined, against the GameServer stand-in.</summary>
    [Collection("Started game")]
    public class ShopJobsTests
    {
        private readonly StartedGame _game;

        public ShopJobsTests(StartedGame game)
        {
            _game = game;
        }

        private IApp App { get { return _game.App; } }

        private Character Me { get { return _game.Server.State.FindCharacter(App.UserData.CharacterId); } }

        private int Wallet(CurrencyType currency)
        {
            return App.UserInfo.Wallet.GetCurrencyValue(currency);
        }

        /// <summary>Buys through the program's market service; true with the result, or false with the reason.</summary>
        private KeyValuePair<bool, object> Buy(IMarketItem item)
        {
            KeyValuePair<bool, object>? result = null;
            _game.Injector.GetInstance<IMarketService>().Buy(item, new Responder(
                ok => result = new KeyValuePair<bool, object>(true, ok), failed => result = new KeyValuePair<bool, object>(false, failed)));
            Assert.True(_game.RunUntil(() => result != null), "no answer");
            return result.Value;
        }

        /// <summary>Runs frames until the program's callback has been called.</summary>
        private T Await<T>(Action<Action<T>> call)
        {
            var result = default(T);
            var done = false;
            call(value => { result = value; done = true; });
            Assert.True(_game.RunUntil(() => done), "no answer");
            return result;
        }

        /// <summary>What the character sends from now on: the game is shared, so earlier messages don't count.</summary>
        private Func<string, bool> SentFromNow()
        {
            int from;
            lock (Me.Received)
                from = Me.Received.Count;
            return name =>
            {
                lock (Me.Received)
                    return Me.Received.Skip(from).Contains(name);
            };
        }

        /// <summary>The server grants gems (as its support would) and pushes the wallet.</summary>
        private void GrantGems(int gems)
        {
            int now;
            lock (_game.Server.State)
                now = Me.Profile.Gems += gems;
            _game.Server.PushNow(Me.Id, new UserUpdateResponse { Gems = now });
            Assert.True(_game.RunUntil(() => Wallet(CurrencyType.Gems) == now));
        }

        private bool WalletIsTheServers()
        {
            var profile = Me.Profile;
            return Wallet(CurrencyType.Gems) == profile.Gems && Wallet(CurrencyType.Coins) == profile.Coins
                && Wallet(CurrencyType.Dust) == profile.Dust && App.UserInfo.Energy.Value == profile.Energy;
        }

        private IViewManager Views { get { return _game.Injector.GetInstance<IViewManager>(); } }

        /// <summary>Taps the button of that name in the view, or in its part named under (the map has buttons of the same names).</summary>
        private static void Tap(Component view, string name, string under = null)
        {
            view.GetComponentsInChildren<tk2dUIItem>(true).Single(x => x.name == name && x.gameObject.activeInHierarchy
                && (under == null || Under(x.transform, under))).SimulateClick();
        }

        private static bool Under(Transform part, string name)
        {
            for (; part != null; part = part.parent)
            {
                if (part.name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The shop's row of the pack once its list shows it once (a refilled list's old rows go at the end of the frame).</summary>
        private static ProductItem Row(ShopScreenView shop, CommonPack pack)
        {
            var rows = shop.GetComponentsInChildren<ProductItem>().Where(x => x.Product != null && x.Product.Id == pack.Id).ToArray();
            return rows.Length == 1 ? rows[0] : null;
        }

        /// <summary>Opens the popup the program shows when something is short, and taps its buy button.</summary>
        private void BuyWhatIsShort(OutOfResourcesVO shortage)
        {
            Views.SetView("OutOfResourcesPopup", shortage);
            Assert.True(_game.RunUntil(() => Views.IsViewActiveAndEnabled("OutOfResourcesPopup")));
            Tap(Views.GetView("OutOfResourcesPopup"), "_buyButton");
            Assert.True(_game.RunUntil(() => !Views.IsViewActiveAndEnabled("OutOfResourcesPopup")), "the purchase did not complete");
        }

        [Fact]
        public void BuyingWhatIsShortForGemsSendsItsRequestAndTheWalletFollowsTheServer()
        {
            Views.CloseAllViews(true);
            GrantGems(50);
            var sent = SentFromNow();
            var gems = Me.Profile.Gems;
            var coins = Me.Profile.Coins;
            var dust = Me.Profile.Dust;
            var artifacts = Me.Profile.Artifacts[1];
            var artifact = new GameFactory(App.Settings, App).CreateGameArtifact(1, 2);

            BuyWhatIsShort(new OutOfResourcesVO { OutOfResourcesType = OutOfResourcesType.Dust, Amount = 50, DustCostInGems = 5 });
            // 300 coins short: the first pack that has them and that the gems cover.
            BuyWhatIsShort(new OutOfResourcesVO { OutOfResourcesType = OutOfResourcesType.Coins, Amount = 300 });
            BuyWhatIsShort(new OutOfResourcesVO { OutOfResourcesType = OutOfResourcesType.Artifact, Amount = 2, Artifact = artifact });

            Assert.True(sent("BuyDust") && sent("BuyItem") && sent("BuyArtifact"));
            Assert.True(_game.RunUntil(WalletIsTheServers));
            Assert.Equal(gems - 5 - 10 - 2 * artifact.BuyPriceInGems, Wallet(CurrencyType.Gems));
            Assert.Equal(coins + 500, Wallet(CurrencyType.Coins));
            Assert.Equal(dust + 50, Wallet(CurrencyType.Dust));
            Assert.Equal(artifacts + 2, Me.Profile.Artifacts[1]);
            Assert.Equal(Me.Profile.Artifacts[1], App.UserInfo.Artifacts[1]);
        }

        [Fact]
        public void TheShopOpenedFromTheHudSellsACoinPackForGems()
        {
            Views.CloseAllViews(true);
            GrantGems(10);
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var shop = navigation.GetScreen<ShopScreenView>();
            var pack = App.Settings.Payments.Values.OfType<CommonPack>().First(p => p.GetPaymentItemType() == MarketItemType.Coins && p.Price is GemsPrice);
            var sent = SentFromNow();
            var gems = Me.Profile.Gems;
            var coins = Me.Profile.Coins;
            try
            {
                Tap(UnityEngine.Object.FindObjectOfType<HUDView>(), "_coinsButton");
                Func<ProductItem> row = () => Row(shop, pack);
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == shop && row() != null));
                Tap(row(), "BuyButton");
                Assert.True(_game.RunUntil(() => sent("BuyItem") && Me.Profile.Gems == gems - pack.Price.Amount && WalletIsTheServers()));
                Assert.Equal(coins + pack.GetAmount(MarketItemType.Coins, true, true), Wallet(CurrencyType.Coins));
            }
            finally
            {
                navigation.GoBack();
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
        }

        [Fact]
        public void APackTooDearForTheGemsInTheHudsCoinsTabLeadsToTheGemTab()
        {
            Views.CloseAllViews(true);
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var shop = navigation.GetScreen<ShopScreenView>();
            var pack = App.Settings.Payments.Values.OfType<CommonPack>().First(p => p.GetPaymentItemType() == MarketItemType.Coins && p.Price is GemsPrice);
            var gems = Me.Profile.Gems;
            GrantGems(pack.Price.Amount - 1 - gems);
            var sent = SentFromNow();
            Func<CommonPack[]> rows = () => shop.GetComponentsInChildren<ProductItem>().Where(x => x.Product != null).Select(x => x.Product).ToArray();
            try
            {
                Assert.True(Host.Scenes.Tap("_coinsButton"));
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == shop && rows().Any(x => x.Id == pack.Id)));
                Assert.True(Host.Scenes.Tap("BuyButton"));
                Assert.True(_game.RunUntil(() => Views.IsViewActiveAndEnabled("NotEnoughResourcesPopup")));
                Assert.True(Host.Scenes.Tap("_yesButton"));
                Assert.True(_game.RunUntil(() => !Views.IsViewActiveAndEnabled("NotEnoughResourcesPopup") && rows().Length > 0
                    && rows().All(x => x.GetPaymentItemType() == MarketItemType.Gems)), "the gem tab did not open");
                Assert.Same(shop, navigation.Navigator.GetCurrent());
                Assert.False(sent("BuyItem"));
            }
            finally
            {
                Views.CloseAllViews(true);
                GrantGems(gems - Me.Profile.Gems);
                navigation.GoBack();
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
        }

        [Fact]
        public void ARealMoneyPackIsGrantedOnlyWhenTheStorePaidAndTheServerConfirms()
        {
            Views.CloseAllViews(true);
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var shop = navigation.GetScreen<ShopScreenView>();
            var pack = App.Settings.Payments.Values.OfType<CommonPack>().First(p => p.Price is DollarsPrice);
            var gems = Wallet(CurrencyType.Gems);
            var serverGems = Me.Profile.Gems;
            var sent = SentFromNow();
            try
            {
                Tap(UnityEngine.Object.FindObjectOfType<HUDView>(), "_diamondsButton");
                Func<ProductItem> row = () => Row(shop, pack);
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == shop && row() != null));

                // Unpaid: the store turns it down, the purchase is rolled back and nothing is granted.
                Tap(row(), "BuyButton");
                Assert.True(_game.RunUntil(() => sent("RollbackPurchase") && Views.IsViewActiveAndEnabled("PurchaseCompletePopup")));
                Assert.False(sent("CompletePurchase"));
                Assert.Equal(gems, Wallet(CurrencyType.Gems));
                Assert.Equal(serverGems, Me.Profile.Gems);
                Views.CloseAllViews(true);

                // Only a test may have the store pay: the server confirms the store's receipt and the pack lands in the wallet.
                TestStore.SetPaid(pack.GetProductId());
                Tap(row(), "BuyButton");
                var bought = pack.GetAmount(MarketItemType.Gems, true, true);
                Assert.True(_game.RunUntil(() => sent("CompletePurchase") && Wallet(CurrencyType.Gems) == gems + bought));
                Assert.Equal(serverGems + bought, Me.Profile.Gems);
            }
            finally
            {
                Views.CloseAllViews(true);
                navigation.GoBack();
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
        }

        [Fact]
        public void ActiveOffersUpdatedReplacesTheOffersAndDropsTheExpired()
        {
            var offers = NetworkManager.Instance.OfferManager;
            var personal = (PersonalPack)App.Settings.Payments.Values.First(p => p is PersonalPack);
            var segment = personal.Segments[0];
            var live = new ActiveOffer { PackageId = personal.Id, SegmentId = segment.Id, Timestamp = DateTime.UtcNow };
            var expired = new ActiveOffer { PackageId = personal.Id, SegmentId = segment.Id, Timestamp = DateTime.UtcNow - segment.Expiration - TimeSpan.FromMinutes(1) };

            // The map shows the offer's button while an offer is live.
            var button = UnityEngine.Object.FindObjectOfType<MapScreenView>().GetComponentsInChildren<SpecialOfferButton>(true).Single().transform.parent.gameObject;

            _game.Server.PushNow(Me.Id, new ActiveOffersUpdated { ActiveOffers = new List<ActiveOffer> { expired, live } });
            Assert.True(_game.RunUntil(() => offers.ActiveOffer != null && offers.ActiveOffer.Timestamp == live.Timestamp && button.activeSelf));
            Assert.Equal(live.Timestamp, offers.ActiveOffer.Timestamp);
            // A personal pack takes its price and store product from the segment the offer names.
            Assert.Equal(segment.Price.Amount, ((MarketPack)personal).GetPrice().Amount);
            Assert.Equal(((DollarsPrice)segment.Price).ProductId, ((MarketPack)personal).GetProductId());
            // It is a product the store sells: unpaid, the store itself turns the purchase down.
            Assert.Equal(FailResponse.FailReason.PurchaseCancelled, ((FailResponse)Buy(new Real(personal)).Value).Reason);

            _game.Server.PushNow(Me.Id, new ActiveOffersUpdated { ActiveOffers = new List<ActiveOffer>() });
            Assert.True(_game.RunUntil(() => offers.ActiveOffer == null && !button.activeSelf));
        }

        [Fact]
        public void EnergyRefillsOneUnitPerRechargeTimeUpToTheMaximum()
        {
            var energy = App.UserInfo.Energy;
            var max = App.UserInfo.MaxEnergy.Value;
            var before = energy.Value;
            var threads = new List<int>();
            Action<int> onChanged = value => threads.Add(Environment.CurrentManagedThreadId);
            try
            {
                energy.Change(max - 2);
                energy.Changed += onChanged;
                // Half of the first unit has passed already: it comes after 0.5 s, the next one a second later.
                EnergyRefiller.Instance.Init(energy, App.UserInfo.MaxEnergy, new GameSettings { EnergyRechargeTime = 1 }, 0.5f);
                _game.RunUntil(() => false, 0.2);
                Assert.Equal(max - 2, energy.Value);
                Assert.True(_game.RunUntil(() => energy.Value == max - 1, 5));
                Assert.True(_game.RunUntil(() => energy.Value == max, 5));
                _game.RunUntil(() => false, 2.5);
                Assert.Equal(max, energy.Value);
                // Both units were added on the game's own thread, not the timer's.
                Assert.Equal(new[] { Environment.CurrentManagedThreadId, Environment.CurrentManagedThreadId }, threads);
            }
            finally
            {
                energy.Changed -= onChanged;
                EnergyRefiller.Instance.Init(energy, App.UserInfo.MaxEnergy, App.Settings.GameSettings, 0);
                energy.Change(before);
            }
        }

        [Fact]
        public void RunningOutOfEnergyOffersToBuyItAtTheServersPrice()
        {
            var views = Views;
            views.CloseAllViews(true);
            GrantGems(10);
            // Five energy spent (as a battle would): the server pushes what is left.
            var max = App.UserInfo.MaxEnergy.Value;
            int energy;
            lock (_game.Server.State)
                energy = Me.Profile.Energy = max - 5;
            _game.Server.PushNow(Me.Id, new UserUpdateResponse { Energy = energy });
            Assert.True(_game.RunUntil(() => App.UserInfo.Energy.Value == energy));
            var sent = SentFromNow();
            var gems = Me.Profile.Gems;

            // The HUD's energy button asks for what is missing up to the maximum.
            NotEnoughEnergyData data = null;
            _game.Injector.GetInstance<NoEnergySignal>().AddOnce(x => data = x);
            Tap(UnityEngine.Object.FindObjectOfType<HUDView>(), "_energyButton");
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("NotEnoughEnergyPopup") && sent("GetEnergyCost")));
            Assert.Equal(5, data.Amount);
            // The ads stand-in has none, so asking friends is offered instead of a video.
            Assert.True(sent("TryViewAdForEnergy"));
            Assert.True(data.IsFriendRequest);
            Assert.False(data.IsVideoAvailable);

            _game.RunFrames(5);
            Tap(views.GetView("NotEnoughEnergyPopup"), "_refillButton");
            Assert.True(_game.RunUntil(() => sent("BuyEnergy") && !views.IsViewActiveAndEnabled("NotEnoughEnergyPopup")));
            Assert.True(_game.RunUntil(WalletIsTheServers));
            Assert.Equal(max, App.UserInfo.Energy.Value);
            Assert.Equal(gems - 5 * _game.Server.State.Data.GemsPerEnergy, Wallet(CurrencyType.Gems));
        }

        [Fact]
        public void TheDailyRewardFromTheLoginIsCollectedIntoTheWallet()
        {
            var views = Views;
            views.CloseAllViews(true);
            // The popup is shown again once its earlier showing has gone.
            Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup")));
            var daily = App.UserInfo.UserDailyReward;
            Assert.NotNull(daily);
            var level = App.UserInfo.Progress.LevelInfo.Level;
            var day = App.Settings.DailyRewards.First(d => d.FromLevel <= level && d.ToLevel >= level).RewardItems.Single(i => i.Day == daily.CurrentDay);
            var coins = Wallet(CurrencyType.Coins);
            var gems = Wallet(CurrencyType.Gems);
            var dust = Wallet(CurrencyType.Dust);
            try
            {
                // As the map screen shows it when it loads.
                views.SetView("DailyRewardPopup");
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup")));
                _game.RunFrames(5);
                Tap(views.GetView("DailyRewardPopup"), "_collectButton");
                Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup")), "the reward was not collected");
                Assert.Null(App.UserInfo.UserDailyReward);
                Assert.Equal(coins + day.Coins, Wallet(CurrencyType.Coins));
                Assert.Equal(gems + day.Gems, Wallet(CurrencyType.Gems));
                Assert.Equal(dust + day.Dust, Wallet(CurrencyType.Dust));
            }
            finally
            {
                // The server granted the reward at the login; the shared game's wallet goes back to what the server holds.
                App.UserInfo.UserDailyReward = daily;
                _game.Server.PushNow(Me.Id, new UserUpdateResponse { Coins = Me.Profile.Coins, Gems = Me.Profile.Gems, Dust = Me.Profile.Dust });
                _game.RunUntil(WalletIsTheServers);
            }
        }

        [Fact]
        public void AnOpenedChestPaysAndNamesTheNextOneWhichIsStillClosed()
        {
            var data = _game.Injector.GetInstance<IDataService>();
            var chest = App.UserInfo.CurrentChest;
            var coins = Wallet(CurrencyType.Coins);
            var gems = Wallet(CurrencyType.Gems);
            var dust = Wallet(CurrencyType.Dust);
            Views.CloseAllViews(true);
            var sent = SentFromNow();

            // The map shows its chest, the day's one ready, as the base tutorial is done. A player taps the chest, and then
            // its claim button when the rewards have shown.
            Assert.True(_game.RunUntil(() =>
            {
                if (!sent("CollectChestReward")) Host.Scenes.Tap("_chestBtn");
                Host.Scenes.Tap("_claimBtn");
                return App.UserInfo.CurrentChest != chest && WalletIsTheServers();
            }), "the chest was not claimed");
            Assert.True(Wallet(CurrencyType.Coins) + Wallet(CurrencyType.Gems) + Wallet(CurrencyType.Dust) > coins + gems + dust);
            var next = App.UserInfo.CurrentChest;
            Assert.NotEqual(chest.Id, next.Id);
            Assert.True(next.TimeToOpen > 0);

            coins = Me.Profile.Coins;
            Assert.Null(Await<BattleReward>(done => data.CollectChestReward(next.Id, next.DailyChest, done)));
            Assert.Same(next, App.UserInfo.CurrentChest);
            Assert.Equal(coins, Me.Profile.Coins);
            var reason = Await<CollectChestRewardFail>(done => NetworkManager.Instance.CollectChestReward(next.Id, ok => Assert.Fail("paid"), done));
            Assert.Equal(CollectChestRewardFail.FailedReason.ChestIsNotOpened, reason.Reason);
        }

        [Fact]
        public void APromoCodeIsSentAndAnUnknownOneShowsTheServersReason()
        {
            var views = Views;
            views.CloseAllViews(true);
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var sent = SentFromNow();
            try
            {
                // From the main menu's settings screen, as a user enters a code.
                Tap(UnityEngine.Object.FindObjectOfType<MainMenuBarView>(), "_settingsButton");
                var settings = navigation.GetScreen<SettingsScreenView>();
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == settings));
                Tap(settings, "_openEnterPromoCodeButton");
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("EnterPromoCodePopup")));
                var popup = (EnterPromoCodePopup)views.GetView("EnterPromoCodePopup");
                var result = popup.GetComponentsInChildren<LocalizedText>(true).Single(x => x.name == "_onEnteredCodeText");

                popup.InputField.Text = "NOSUCH1";
                Tap(popup, "_uiItem", "_confirmButton");
                Assert.True(_game.RunUntil(() => !string.IsNullOrEmpty(result.localizedKey)));
                Assert.True(sent("UsePromoCode"));
                Assert.Equal("EnterPromoCodeFail" + UsePromoCodeFail.FailedReason.NotFound, result.localizedKey);

                var mail = _game.Injector.GetInstance<IMailBoxModel>();
                Await<bool>(done => _game.Injector.GetInstance<IMailBoxService>().GetMailBoxCount(done));
                var count = mail.MailBoxValuesCount;
                popup.InputField.Text = "WELCOME";
                Tap(popup, "_uiItem", "_confirmButton");
                Assert.True(_game.RunUntil(() => result.localizedKey == "EnterPromoCodeSuccess"));
                // The code's reward comes as mail, which the mediator counts before it shows success.
                Assert.Equal(count + 1, mail.MailBoxValuesCount);
            }
            finally
            {
                views.CloseAllViews(true);
                navigation.GoBack();
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
        }

        [Fact]
        public void TheMailboxLoadsTheInboxAndEachActionSendsItsMessage()
        {
            // What other players did: a friend sent a gift, asked for energy and gave some, and asked to join
            // the clan the player leads; a promo reward and a message wait too.
            var state = _game.Server.State;
            var friend = state.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
            var clan = new Clan { Id = ObjectId.NewObjectId(), Title = "Mail" };
            clan.Members[Me.Id] = ClanRights.Leader;
            var join = new ClanRequestReceived { Id = ObjectId.NewObjectId(), CharacterId = friend.Id };
            clan.Requests.Add(join);
            var gift = new GiftItem { Id = ObjectId.NewObjectId(), SenderId = friend.Id };
            var ask = new EnergyRequest { Id = ObjectId.NewObjectId(), CharacterId = friend.Id };
            var given = new EnergyRequest { Id = ObjectId.NewObjectId(), CharacterId = friend.Id };
            var reward = new PromoRewardInfo { RewardId = ObjectId.NewObjectId(), Identifier = "test", Items = new List<GameItem> { new GemsGameItem { Amount = 7 } } };
            var message = new ClanPromoteMessageInfo { MessageId = ObjectId.NewObjectId(), Rights = ClanRights.Leader };
            var ownClan = Me.Profile.Clan;
            lock (state)
            {
                state.Clans.Add(clan.Id, clan);
                Me.Profile.Clan = new UserClan { ClanId = clan.Id };
                Me.Gifts.Add(gift);
                Me.EnergyRequesters.Add(ask);
                Me.EnergyResponders.Add(given);
                Me.Rewards.Add(reward);
                Me.Messages.Add(message);
            }
            try
            {
                var model = _game.Injector.GetInstance<IMailBoxModel>();
                var mail = _game.Injector.GetInstance<IMailBoxService>();
                var energy = Me.Profile.Energy;
                var views = Views;
                views.CloseAllViews(true);
                var sent = SentFromNow();

                // As the HUD's mailbox button opens it: the popup loads the inbox and lists a row for each.
                views.AddView("MailBoxPopup", new MailBoxPopupVo());
                var ids = new[] { ask.Id, given.Id, gift.Id, join.Id, reward.RewardId, message.MessageId };
                Func<ObjectId, MailBoxType?> row = id => model.MailBoxValues.Where(x => x.Id == id).Select(x => (MailBoxType?)x.Type).SingleOrDefault();
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("MailBoxPopup") && ids.All(id => row(id) != null)));
                Assert.True(sent("GetInbox"));
                Assert.Equal(new MailBoxType?[] { MailBoxType.EnergyRequest, MailBoxType.EnergyResponce, MailBoxType.GiftRequest, MailBoxType.ClanRequest,
                    MailBoxType.PromoGiftGems, MailBoxType.NewClanLeader }, ids.Select(row));
                var popup = (MailBoxPopup)views.GetView("MailBoxPopup");
                _game.RunFrames(5);
                Action<ObjectId, string> tapRow = (id, button) => Tap(popup.MailBoxList.Items.Single(x => x.MailBoxVo.Id == id), button);

                tapRow(ask.Id, "_tk2dUiItemBtn");
                tapRow(given.Id, "_tk2dUiItemBtn");
                tapRow(join.Id, "_refuseBtn");
                // The mediator answers a clan request on the row last tapped: the next tap waits for it.
                Assert.True(_game.RunUntil(() => row(join.Id) == null));
                // The gift flies into the bag, whose claim puts it in the wallet.
                var coins = Wallet(CurrencyType.Coins);
                tapRow(gift.Id, "_tk2dUiItemBtn");
                // Its claim button takes a tap once the bag has shown what is in it.
                Assert.True(_game.RunUntil(() =>
                {
                    foreach (var claim in popup.BagGift.GetComponentsInChildren<tk2dUIItem>().Where(x => x.name == "_claimBtn"))
                        claim.SimulateClick();
                    return Wallet(CurrencyType.Coins) == coins + state.Data.Gift.Coins;
                }));
                Assert.Equal(7, Await<UserReward>(done => mail.TakeReward(new List<ObjectId> { reward.RewardId }, done)).Gems);
                mail.ReadMessage(new List<ObjectId> { message.MessageId });
                Assert.True(_game.RunUntil(() => ids.All(id => row(id) == null)));
                Assert.True(sent("AcceptGift") && sent("TakeReward") && sent("GiveEnergy") && sent("ConsumeEnergy") && sent("ReadMessage") && sent("RejectJoinClan"));
                Assert.Single(friend.EnergyResponders);
                Assert.Empty(clan.Requests);
                Assert.Equal(energy + state.Data.Gift.Energy + App.Settings.GameSettings.EnergyAmountForFriendRequest, Me.Profile.Energy);

                Assert.True(Await<bool>(done => mail.SendGift(new List<ObjectId> { friend.Id }, done)));
                Assert.Equal(Me.Id, friend.Gifts.Single().SenderId);
            }
            finally
            {
                Views.CloseAllViews(true);
                lock (state)
                {
                    state.Clans.Remove(clan.Id);
                    Me.Profile.Clan = ownClan;
                    state.Characters.Remove(friend.Id);
                }
            }
        }
    }
}
