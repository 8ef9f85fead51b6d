using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Tutorials;
using Braredex.Console;
using Braredex.Console.Commands;
using HeroesOfPuzzleStone;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Common.Config;
using Minonix.Client.Common.Controllers;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.AskNamePopup;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Hud;
using Minonix.Client.Gui.Views.Popup.Facebook;
using Minonix.Client.Gui.Views.Popup.NoConnectionPopup;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Network;
using Minonix.Client.Notifications;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Sounds;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Motor.Model;
using Motor.Protocol.Authentication;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Client.Tests
{
    /// <summary>
    /// Session upkeep, settings, name, feedback, tutorials, notifications, logging, the debug console
    /// and asset downloads, on the started game.
    /// </summary>
    [Collection("Started game")]
    public class SessionJobsTests : IDisposable
    {
        private readonly StartedGame _game;
        private readonly List<string> _log = new List<string>();

        public SessionJobsTests(StartedGame game)
        {
            _game = game;
            Application.logMessageReceived += OnLog;
            Assert.True(OnMap());
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
        }

        private void OnLog(string condition, string stackTrace, UnityEngine.LogType type)
        {
            _log.Add(condition);
        }

        private T Get<T>()
        {
            return _game.Injector.GetInstance<T>();
        }

        private GameServer.Character Character
        {
            get { return _game.Server.State.FindCharacter(_game.App.UserData.CharacterId); }
        }

        private bool OnMap(double seconds = 30)
        {
            return _game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !SceneLoader.Instance.IsVisible, seconds);
        }

        /// <summary>Taps the object of that name under root (its own tk2dUIItem or the one under it).</summary>
        private static void Touch(Component root, string name)
        {
            root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).GetComponentInChildren<tk2dUIItem>().SimulateClick();
        }

        /// <summary>Another profile of a new player, taken through "use another profile".</summary>
        private GameServer.Character UseAnotherProfile()
        {
            var other = _game.Server.State.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
            Get<UseAnotherProfileSignal>().Dispatch(new FacebookOverrideData { AccountId = other.AccountId, PrivateKey = other.PrivateKey, CharacterId = other.Id });
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth", 10));
            Assert.True(_game.RunUntil(() => _game.App.UserData.CharacterId == other.Id, 30));
            Assert.True(OnMap());
            return other;
        }

        [Fact]
        public void BundlesAreFetchedAtTheStartAndQueuedOnesBeforeASceneBehindTheLoader()
        {
            var loaded = new AssetBundleManager().AssetBundles;
            Assert.Contains("ui", HeroesAssetManager.Instance.AssetsForLoading);
            Assert.True(loaded.ContainsKey("ui") && loaded.ContainsKey("tutorial"));
            Assert.False(loaded.ContainsKey("resurrection"));

            HeroesAssetManager.Instance.AddAssetForLoading("Resurrection");
            var finished = false;
            Action onFinished = () => finished = true;
            SceneLoader.Instance.LoadFinished += onFinished;
            SceneLoader.Instance.LoadScene("Map");
            Assert.True(_game.RunUntil(() => Object.FindObjectOfType<StoneLoaderView>() != null && SceneLoader.Instance.IsVisible, 5));
            Assert.True(_game.RunUntil(() => finished, 20));
            SceneLoader.Instance.LoadFinished -= onFinished;

            Assert.False(SceneLoader.Instance.IsVisible);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.True(loaded.ContainsKey("resurrection"));
        }

        [Fact]
        public void TheSessionIsKeptAliveTakesPushesAndComesBackAfterByeOrALostConnection()
        {
            var character = Character;
            typeof(PingSingleton).GetField("_nextUpdate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PingSingleton.Instance, 0f);
            Assert.True(_game.RunUntil(() => character.Saw("Ping")));

            _game.Server.PushNow(character.Id, new UserUpdateResponse { Coins = 1234, Energy = 7 });
            Assert.True(_game.RunUntil(() => _game.App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins) == 1234));
            Assert.Equal(7, _game.App.UserInfo.Energy.Value);

            var mail = false;
            Get<NewMailSignal>().AddOnce(() => mail = true);
            _game.Server.PushNow(character.Id, new UserNotificationResponse { Type = UserNotificationResponse.NotificationType.GiftReceived });
            Assert.True(_game.RunUntil(() => mail));

            _game.Server.PushNow(character.Id, new Bye { Reason = Bye.ByeReason.NewSessionOpened });
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth"));
            AbstractView byePopup = null;
            Assert.True(_game.RunUntil(() => (byePopup = Get<IViewManager>().GetView("ByePopup")) != null && byePopup.isActiveAndEnabled));
            Touch(byePopup, "_retryButton");
            Assert.True(OnMap());

            _game.Server.Drop(Character.Id);
            var lostPopup = Object.FindObjectOfType<LostConnectionPopUp>();
            Assert.True(_game.RunUntil(() => lostPopup.Active));
            Touch(lostPopup, "_retryButton");
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth"));
            Assert.True(OnMap());

            var logins = Character.Received.Count(m => m == "Login");
            var relogged = false;
            ConnectionManager.Instance.Relogin(() => relogged = true);
            Assert.True(_game.RunUntil(() => lostPopup.Active));
            Touch(lostPopup, "_retryButton");
            Assert.True(_game.RunUntil(() => relogged));
            Assert.Equal(logins + 1, Character.Received.Count(m => m == "Login"));

            var other = UseAnotherProfile();
            Assert.True(other.Saw("InitUserProfile"));
        }

        [Fact]
        public void SettingsSwitchSoundAndMusicChangeTheLanguageTryTheAccountLinkAndSignOut()
        {
            var platform = _game.App.BuildInfo.Platform;
            _game.App.BuildInfo.Platform = Com.Client.Common.Build.PlatformType.Android;
            var view = Object.Instantiate(Resources.Load<SettingsScreenView>("Prefabs/Screens/SettingsScreen"));
            _game.App.BuildInfo.Platform = platform;
            _game.RunFrames(2);

            Touch(view, "_soundsToggleButton");
            Touch(view, "_musicToggleButton");
            Assert.False(SoundController.AudioManager.SfxState);
            Assert.False(SoundController.AudioManager.MusicState);
            Assert.Equal(0, PlayerPrefs.GetInt("isSfxOn", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("isMusicOn", 1));
            Touch(view, "_soundsToggleButton");
            Touch(view, "_musicToggleButton");
            Assert.Equal(1, PlayerPrefs.GetInt("isSfxOn", 0));
            Assert.Equal(1, PlayerPrefs.GetInt("isMusicOn", 0));

            Get<ChangeLanguageSignal>().Dispatch("de");
            Assert.True(_game.RunUntil(() => SmartLocalization.LanguageManager.Instance.GetTextValue("Loading_Slow_Internet") == "Die Verbindung ist langsam, bitte warten..."));
            Assert.Equal("de", _game.App.Settings.CurrentLanguage);
            Get<ChangeLanguageSignal>().Dispatch("en");
            Assert.True(_game.RunUntil(() => SmartLocalization.LanguageManager.Instance.GetTextValue("Loading_Slow_Internet") == "The connection is slow, please wait..."));

            // Google Play signs its local player in (picked in its account picker) and the server links it to the account.
            _game.App.BuildInfo.Platform = Com.Client.Common.Build.PlatformType.Android;
            try
            {
                Touch(view, "_socialButton");
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("GooglePlayAccount")));
                Assert.True(_game.RunUntil(() => _game.App.UserData.AuthenticationData is GooglePlayAuthenticationData));
                Assert.Equal(GooglePlayGames.PlayGamesPlatform.LocalPlayerId, Character.NativeId);
            }
            finally
            {
                _game.App.BuildInfo.Platform = platform;
            }

            var id = _game.App.UserData.CharacterId;
            view.SignOutSignal.Dispatch();
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth"));
            Assert.True(OnMap());
            Assert.Equal(id, _game.App.UserData.CharacterId);
            Object.Destroy(view.gameObject);
        }

        [Fact]
        public void AChosenNameIsSentAndANameTheServerRefusesGivesItsReason()
        {
            var character = UseAnotherProfile();
            var views = Get<IViewManager>();
            // The day's reward the map shows the returning player is collected first.
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup")));
            Assert.True(Host.Scenes.Tap("_collectButton"));
            Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup")));

            views.AddView("AskNamePopup", new AskNameVo());
            var popup = (AskNamePopup)views.GetView("AskNamePopup");
            // A mistyped symbol is erased with the keyboard's backspace.
            Assert.True(Host.Scenes.Type("_inputField", "Hero_!"));
            Assert.True(Host.Scenes.Type("_inputField", @"\b1"));
            Touch(popup, "_confirmButton");
            Assert.True(_game.RunUntil(() => _game.App.UserInfo.Name.Value == "Hero_1"));
            Assert.Equal("Hero_1", character.Profile.Name);

            views.CloseAllViews();
            views.AddView("AskNamePopup", new AskNameVo());
            popup = (AskNamePopup)views.GetView("AskNamePopup");
            popup.InputField.Text = "Hero_2";
            Touch(popup, "_confirmButton");
            Assert.True(_game.RunUntil(() => _log.Any(l => l.Contains("SetCharacterName failed: AlreadySet"))));
            Assert.Equal("", popup.InputField.Text);
            Assert.Equal("Hero_1", _game.App.UserInfo.Name.Value);
            Assert.Equal("Hero_1", character.Profile.Name);
        }

        /// <summary>The rate-us popup at its period.</summary>
        private AbstractView AskForARating()
        {
            PlayerPrefs.DeleteKey("TutorialGametime");
            typeof(RateUsCommand).GetField("_showedInSession", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Get<MapSceneStartSignal>().Dispatch();
            AbstractView popup = null;
            Assert.True(_game.RunUntil(() => (popup = Get<IViewManager>().GetView("RateUsPopup")) != null && popup.isActiveAndEnabled));
            return popup;
        }

        [Fact]
        public void FullEnergyShowsTheMaxEnergyLabel()
        {
            var energy = Object.FindObjectsOfType<EnergyButton>().Single();
            Assert.True(_game.App.UserInfo.IsMaxEnergy);
            var label = (UnityEngine.UI.Text)typeof(EnergyButton).GetField("_energyRefiller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(energy);
            Assert.True(_game.RunUntil(() => label.text == LocalizedTextKey.MaxEnergyPopupTitle.ToString(), 5), label.text);
        }

        [Fact]
        public void TheLoaderShowsOneOfTheLanguagesTips()
        {
            var tips = GetValue(GetValue(SceneLoader.Instance, "_doorLoaderView"), "_tipsView");
            var text = ((Component)GetValue(tips, "_text")).GetComponent<UnityEngine.UI.Text>().text;
            Assert.Contains(text, new[] { "Loading_Tip_0", "Loading_Tip_1", "Loading_Tip_2", "Match three stones of a colour to charge your guardians.",
                "Evolve guardians with artifacts to make them stronger.", "Win battles in the arena to open chests." });
        }

        private static object GetValue(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void TheRateUsPopupSendsABadRatingWithItsCommentAndAGoodOneOpensTheStore()
        {
            var character = Character;
            var periods = _game.App.Settings.RateUsPeriods;
            _game.App.UserInfo.FeedbackReceived = false;
            _game.App.UserInfo.TimeSpentInGame = TimeSpan.FromHours(2);
            _game.App.Settings.RateUsPeriods = new List<RateUsPeriod>
            {
                new RateUsPeriod { Period = TimeSpan.FromHours(1), Type = PeriodType.Gametime },
                new RateUsPeriod { Period = TimeSpan.FromHours(3), Type = PeriodType.Gametime }
            };
            try
            {
                var popup = AskForARating();
                Assert.True(Host.Scenes.Tap("_stars[1]"));
                Touch(popup, "_okButton");
                AbstractView bad = null;
                Assert.True(_game.RunUntil(() => (bad = Get<IViewManager>().GetView("BadRatingPopup")) != null && bad.isActiveAndEnabled));
                bad.GetComponentInChildren<UnityEngine.UI.InputField>().text = "Too hard";
                Touch(bad, "_sendButton");
                Assert.True(_game.RunUntil(() => character.Saw("Feedback")));
                Assert.Equal(2, character.Feedbacks.Last().Stars);
                Assert.Equal("Too hard", character.Feedbacks.Last().Comment);
                Assert.True(_game.RunUntil(() => !bad.isActiveAndEnabled && !popup.isActiveAndEnabled));
                Assert.False(character.Saw("SetFeedbackReceived"));

                popup = AskForARating();
                // Its fifth star.
                Assert.True(Host.Scenes.Tap("_stars[4]"));
                Touch(popup, "_okButton");
                Assert.True(_game.RunUntil(() => Application.LastOpenedURL == _game.App.Endpoints.AppUrl.OriginalString));
                Assert.Equal(5, character.Feedbacks.Last().Stars);
                Assert.True(character.Saw("SetFeedbackReceived"));
                Assert.True(character.Profile.FeedbackReceived);
                Assert.True(_game.RunUntil(() => !popup.isActiveAndEnabled));
            }
            finally
            {
                _game.App.Settings.RateUsPeriods = periods;
            }
        }

        /// <summary>The program started again (after the server's Bye, by its retry button) up to the map.</summary>
        private void StartAgain()
        {
            _game.Server.PushNow(Character.Id, new Bye { Reason = Bye.ByeReason.NewSessionOpened });
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_retryButton")));
            Assert.True(OnMap());
        }

        [Fact]
        public void TheDailyRewardOfADaysFirstStartStaysAfterTheNextPushAndTheNextDayOffersTheNextDay()
        {
            // A returning player, past the tutorials, whose last start was yesterday.
            var character = Character;
            lock (_game.Server.State)
            {
                character.Profile.TutorialProgress = string.Join(",", Enum.GetValues(typeof(TutorialGroup)).Cast<int>());
                character.Profile.TutorialCompleted = true;
                character.Profile.Gems = Math.Max(character.Profile.Gems, 10);
                character.DailyChestDate = DateTime.UtcNow.Date.AddDays(-1);
            }
            var day = character.DailyReward.CurrentDay;
            var rewards = _game.App.Settings.DailyRewards[0].RewardItems;
            var reward = rewards.Single(i => i.Day == day);
            StartAgain();
            var views = Get<IViewManager>();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup")));
            Assert.Equal(day, _game.App.UserInfo.UserDailyReward.CurrentDay);
            var wallet = _game.App.UserInfo.Wallet;
            var coins = wallet.GetCurrencyValue(CurrencyType.Coins);
            Assert.True(Host.Scenes.Tap("_collectButton"));
            Assert.True(_game.RunUntil(() => wallet.GetCurrencyValue(CurrencyType.Coins) == coins + reward.Coins));
            Assert.Equal(coins + reward.Coins, character.Profile.Coins);

            // A coin pack bought in the shop brings the server's wallet: the reward stays.
            var navigation = Get<INavigationService>();
            var pushed = character.Received.Count;
            Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup") && Host.Scenes.Tap("_coinsButton")));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("BuyButton")));
            Assert.True(_game.RunUntil(() => character.Received.Skip(pushed).Contains("BuyItem") && wallet.GetCurrencyValue(CurrencyType.Coins) == character.Profile.Coins));
            Assert.True(wallet.GetCurrencyValue(CurrencyType.Coins) > coins + reward.Coins);
            navigation.GoBack();

            // Another start that day brings none; the next day's start offers the next day.
            StartAgain();
            Assert.Null(_game.App.UserInfo.UserDailyReward);
            lock (_game.Server.State)
                character.DailyChestDate = DateTime.UtcNow.Date.AddDays(-1);
            StartAgain();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup")));
            Assert.Equal(day % rewards.Count + 1, _game.App.UserInfo.UserDailyReward.CurrentDay);
            Assert.True(Host.Scenes.Tap("_collectButton"));
        }

        [Fact]
        public void RemindersAreScheduledWhenTheAppPausesAndDroppedOnReturnAndNewMailMarksTheBadge()
        {
            var file = Path.Combine(Application.persistentDataPath, "PushNotification.json");
            var scheduler = LocalNotificationsScheduler.Instance.gameObject;
            var user = _game.App.UserInfo;
            var energy = user.Energy.Value;
            user.Energy.Change(user.MaxEnergy.Value - 5);

            scheduler.SendMessage("OnApplicationPause", true);
            user.Energy.Change(energy);
            var ids = JObject.Parse(File.ReadAllText(file)).Properties().Select(p => p.Name).ToList();
            // First return, third day and week reminders always; the daily reward and chest ones from the profile.
            Assert.Contains("4", ids);
            Assert.Contains("5", ids);
            Assert.Contains("6", ids);
            Assert.Equal(_game.App.UserInfo.UserDailyReward != null, ids.Contains("1"));
            Assert.Contains(_log, l => l.Contains("Send notification: id:6") && l.Contains("repeatInterval:Week"));
            // Energy short of its maximum: refilled when all but one unit are back (and 10 s), and a day after; each 300 s later.
            var refilled = 4 * _game.App.Settings.GameSettings.EnergyRechargeTime + 10 + 300;
            Assert.Contains(_log, l => l.Contains("Send notification: id:3") && l.Contains(" delay:" + refilled));
            Assert.Contains(_log, l => l.Contains("Send notification: id:2") && l.Contains(" delay:" + (refilled + 86400)));

            scheduler.SendMessage("OnApplicationPause", false);
            Assert.Empty(JObject.Parse(File.ReadAllText(file)).Properties());

            // New mail puts the "new" mark on the map's mail badge.
            var badge = Object.FindObjectOfType<MapScreenView>().GetComponentsInChildren<MailBoxMessagesSubscriber>(true).Single();
            Get<NewMailSignal>().Dispatch();
            Assert.True(badge.gameObject.activeSelf);
            Assert.Equal("!", badge.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
        }

        [Fact]
        public void StatisticsSignalsReachTheServiceAdaptersAndTheLog()
        {
            Get<SendStatisticEventSignal>().Dispatch(StatisticsEventType.TutorialComplete, new object[] { "n" });
            Get<SendStatisticErrorSignal>().Dispatch(StatisticsEventType.ErrorGooglePlayGamesPlugin, StatisticErrorLevel.Critical, "test error");
            Get<SendStatisticBusinessEventSignal>().Dispatch(StatisticsEventType.TutorialComplete, new object[] { "gems", 10 });
            Assert.Contains(_log, l => l.Contains("EditorAdapter: Event: TutorialComplete ; params: [\"n\"]"));
            Assert.Contains(_log, l => l.Contains("EditorAdapter: Event: ErrorGooglePlayGamesPlugin") && l.Contains("test error"));
            Assert.Contains(_log, l => l.Contains("EditorAdapter: Event: TutorialComplete ; params: [\"gems\",10]"));
        }


        [Fact]
        public void TheDebugConsoleComesUpAndACommandChosenInItRuns()
        {
            var character = Character;
            // What InitializeState does in a debug build.
            _game.App.IsDebug = true;
            UnityConsole.Instance.Initialize();
            try
            {
                Assert.True(Host.Scenes.Tap("TutorialButton"));
                Assert.True(Host.Scenes.Tap("CompleteTutorial"));

                var all = string.Join(",", Enum.GetValues(typeof(TutorialGroup)).Cast<int>());
                Assert.True(_game.RunUntil(() => character.Profile.TutorialProgress == all && character.Saw("CompleteTutorial")));
                Assert.True(_game.App.UserInfo.AllTutorialCompleted);
            }
            finally
            {
                _game.App.IsDebug = false;
                Object.Destroy(UnityConsole.Instance.gameObject);
            }
        }

        /// <summary>The program started again, its debug mode toggle tapped while the loader shows ("First").</summary>
        private void StartAgainTappingDebugMode()
        {
            _game.Server.PushNow(Character.Id, new Bye { Reason = Bye.ByeReason.NewSessionOpened });
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_retryButton")));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "First"));
            _game.RunFrames(2);
            Assert.True(Host.Scenes.Tap("DebugModeToggle"));
            Assert.True(OnMap());
        }

        [Fact]
        public void DebugModeSwitchedOnOpensTheConsoleAtTheNextStart()
        {
            StartAgainTappingDebugMode();
            try
            {
                StartAgain();
                Assert.Contains(Host.Scenes.Tappable(), l => l.Contains("Console(Clone)/TopButtonsPanel/"));
                // Clearing its output leaves the console's buttons in place.
                Assert.True(Host.Scenes.Tap("TopButtonsPanel/Clear"));
                Assert.Contains(Host.Scenes.Tappable(), l => l.StartsWith("tap Clear ") && l.Contains("Console(Clone)/TopButtonsPanel/"));
            }
            finally
            {
                // Switched off again, and the console, which outlives a start in this process, put away.
                StartAgainTappingDebugMode();
                Object.Destroy(UnityConsole.Instance.gameObject);
                // The day's reward that the starts offer is left for later.
                var views = Get<IViewManager>();
                if (_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup"), 5))
                    Assert.True(Host.Scenes.Tap("DailyRewardPopup(Clone)/_closeButton"));
                Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup")));
            }
        }

        [Fact]
        public void WithDebugLoggingOnTheServerAStartSendsItsLogToGraylogNamingTheDeviceAndTheVersion()
        {
            var messages = _game.Server.LogMessages;
            // Off, as the game started: none of its log arrived.
            lock (messages)
                Assert.Empty(messages);
            _game.Server.State.Data.DebugLogging = true;
            try
            {
                StartAgain();
                // Each a GELF JSON message naming the device and the version; the start's lines up to the map among them.
                Func<JObject> map = () =>
                {
                    lock (messages)
                        return messages.Select(JObject.Parse).FirstOrDefault(m => ((string)m["short_message"]).Contains("Load level <Map>"));
                };
                Assert.True(_game.RunUntil(() => map() != null));
                Assert.Equal(_game.App.UserData.DeviceData.DeviceId, (string)map()["deviceId"]);
                Assert.Equal(SystemInfo.deviceModel, (string)map()["deviceModel"]);
                Assert.Equal(_game.App.BuildInfo.BundleVersionName, (string)map()["bundleVersion"]);
            }
            finally
            {
                _game.Server.State.Data.DebugLogging = false;
            }
        }

        // The rules the jobs rest on.

        [Fact]
        public void RateUsAsksOncePerSessionAtEachGameTimePeriodThenAtTheCalendarOnes()
        {
            var views = Get<IViewManager>();
            var user = _game.App.UserInfo;
            var periods = _game.App.Settings.RateUsPeriods;
            user.FeedbackReceived = false;
            PlayerPrefs.DeleteKey("TutorialGametime");
            var session = typeof(RateUsCommand).GetField("_showedInSession", BindingFlags.NonPublic | BindingFlags.Static);
            var asked = 0;
            Action<string, IValueObject, ViewLayer> onAdd = (name, vo, layer) => asked += name == "RateUsPopup" ? 1 : 0;
            views.OnAddView += onAdd;
            Func<TimeSpan, bool> ask = played =>
            {
                var before = asked;
                user.TimeSpentInGame = played;
                Get<MapSceneStartSignal>().Dispatch();
                views.CloseAllViewsOnLayer(UILayer.UI_LAYER_MODAL, false);
                return asked > before;
            };
            Func<JObject> state = () => JObject.Parse(PlayerPrefs.GetString("TutorialGametime"));
            try
            {
                _game.App.Settings.RateUsPeriods = new List<RateUsPeriod>
                {
                    new RateUsPeriod { Period = TimeSpan.FromHours(1), Type = PeriodType.Gametime },
                    new RateUsPeriod { Period = TimeSpan.FromHours(3), Type = PeriodType.Gametime },
                    new RateUsPeriod { Period = TimeSpan.FromDays(1), Type = PeriodType.Calendar }
                };
                session.SetValue(null, false);

                Assert.False(ask(TimeSpan.FromMinutes(30)));
                Assert.True(ask(TimeSpan.FromHours(2)));
                Assert.Equal(TimeSpan.FromHours(1), (TimeSpan)state()["LastPeriod"]["Period"]);
                // Once a session.
                Assert.False(ask(TimeSpan.FromHours(20)));

                // The next period counts from where the last one fired (about one hour past it).
                session.SetValue(null, false);
                Assert.False(ask(TimeSpan.FromHours(3.5)));
                session.SetValue(null, false);
                Assert.True(ask(TimeSpan.FromHours(5)));
                Assert.Equal(TimeSpan.FromHours(3), (TimeSpan)state()["LastPeriod"]["Period"]);

                // After the game-time periods, the calendar ones count from the first check.
                session.SetValue(null, false);
                Assert.False(ask(TimeSpan.FromHours(50)));
                var saved = state();
                saved["ZeroTime"] = DateTime.UtcNow - TimeSpan.FromDays(2);
                PlayerPrefs.SetString("TutorialGametime", saved.ToString());
                session.SetValue(null, false);
                Assert.True(ask(TimeSpan.FromHours(50)));
                Assert.Equal(PeriodType.Calendar, (PeriodType)(int)state()["LastPeriod"]["Type"]);
            }
            finally
            {
                _game.App.Settings.RateUsPeriods = periods;
                views.OnAddView -= onAdd;
            }
        }

        [Fact]
        public void TutorialProgressIsWrittenAsGroupIdsAndReadBackSkippingUnknownOnes()
        {
            var character = Character;
            var progress = character.Profile.TutorialProgress;
            Action init = () =>
            {
                InitUserProfileSuccess profile = null;
                NetworkManager.Instance.UserInit(r => profile = r, f => { });
                Assert.True(_game.RunUntil(() => profile != null));
                _game.App.InitUser(profile);
            };
            character.Profile.TutorialProgress = "2,,5,99,x";
            try
            {
                init();
                Assert.Equal(new[] { TutorialGroup.SessionThree, TutorialGroup.ChestReward }, _game.App.UserInfo.CompletedTutorials.ToArray());

                var proxy = Get<ITutorialProxy>();
                var done = 0;
                proxy.UpdateTutorial(TutorialGroup.Upgrade, ok => done += ok ? 1 : 0);
                Assert.True(_game.RunUntil(() => done == 1));
                Assert.Equal("2,5,8", character.Profile.TutorialProgress);

                var sent = character.Received.Count(m => m == "UpdateTutorialProgress");
                proxy.UpdateTutorial(TutorialGroup.Upgrade, ok => done += ok ? 1 : 0);
                Assert.Equal(2, done);
                _game.RunFrames(10);
                Assert.Equal(sent, character.Received.Count(m => m == "UpdateTutorialProgress"));
            }
            finally
            {
                // The shared game's player has the tutorials done again, as the other tests' returning player.
                character.Profile.TutorialProgress = progress;
                init();
            }
        }

        /// <summary>A campaign battle in a game of its own (it stays in the battle).</summary>
        public class InABattle : IClassFixture<StartedGame>
        {
            private readonly StartedGame _game;

            public InABattle(StartedGame game)
            {
                _game = game;
            }

            [Fact]
            public void TheHintPointsAtAChargedCardAndACardWithoutItsManaGivesItsToast()
            {
                // A player whose last open campaign is the second, where the hints show.
                typeof(CampaignSettings).GetProperty("CampaignsOrder").SetValue(_game.App.Settings.CampaignSettings, new List<int> { 0, 1 }.AsReadOnly());
                _game.Injector.GetInstance<StartMissionSignal>().Dispatch(1001);
                Assert.True(_game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.IsInited, 40));
                var battle = BattleGame.Instance;
                Assert.True(_game.RunUntil(() => battle.State == BattleState.Wait && battle.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left, 40));
                // The player's turn waits 1.5 s after it starts, the hint 3 s: the cards are charged before it looks.
                var player = battle.CurrentPlayer;
                foreach (ColorType color in Enum.GetValues(typeof(ColorType)))
                {
                    player.ManaPool.SetMana(color, 12);
                }
                player.ShowCards();

                // After a while the finger shows over a charged card's sphere.
                var finger = Object.FindObjectOfType<FingerController>().GetComponentInChildren<FingerView>(true);
                var spheres = Enumerable.Range(0, player.HandCards.Length).Select(i => player.ChargeSpherePanel.GetSpherePos(i)).ToList();
                Func<bool> pointing = () => finger.gameObject.activeSelf
                    && spheres.Any(p => p.x == finger.transform.position.x && Mathf.Approximately(p.y + 0.7f, finger.transform.position.y));
                Assert.False(pointing());
                Assert.True(_game.RunUntil(pointing, 5));

                var card = player.HandCards.First(c => c != null);
                player.ManaPool.SetMana(card.GameCard.Color, 0);
                player.ShowCards();
                card.ThrowCard();
                var toast = ToastNotification.Instance;
                Assert.True(_game.RunUntil(() => toast.GetComponentInChildren<UnityEngine.UI.Text>() != null, 5));
                Assert.Equal("Not enough mana!", toast.GetComponentInChildren<UnityEngine.UI.Text>().text);
                Assert.True(_game.RunUntil(() => toast.GetComponentInChildren<UnityEngine.UI.Text>() == null, 5));
            }
        }

        /// <summary>The rules that need no started game.</summary>
        public class Rules
        {
            [Fact]
            public void ConsoleCommandIsFoundByItsNameAndRuns()
            {
                Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
                PlayerPrefs.SetInt("NewCards", 3);
                if (!ConsoleCommandsDatabase.HasCommands(CommandsEnum.Custom))
                {
                    ConsoleCommands.RegisterCommands(CommandsEnum.Custom);
                }

                ConsoleCommandsDatabase.GetCommands(CommandsEnum.Custom).Single(c => c.Name == "PlanCleanCache").Execute();

                Assert.Equal(1, PlayerPrefs.GetInt("CleanCache"));
                Assert.False(PlayerPrefs.HasKey("NewCards"));
            }
        }
    }
}
