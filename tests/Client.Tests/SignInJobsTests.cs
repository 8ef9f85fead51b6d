using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GameServer;
using GooglePlayGames;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Scene;
using Motor.Protocol.Authentication;
using Motor.Shared;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Client.Tests
{
    /// <summary>
    /// Sign-in with the sign-in stand-ins: the Facebook connect in Settings and its reward (job 35), and the
    /// Android build's Google Play link and sign-out (job 36), each on a started game of its own.
    /// </summary>
    public class SignInJobsTests
    {
        /// <summary>A returning player past the tutorials with every mission done, so Settings offers Facebook.</summary>
        public sealed class ReturningGame : IDisposable
        {
            public readonly StartedGame Game;

            public ReturningGame()
            {
                StartedGame.BeforeStart = server =>
                {
                    var profile = server.State.Data.StartProfile;
                    profile.CompletedMissions = server.State.Design.Missions.Keys.Select(id => new Motor.Protocol.Messages.CompletedMission { Id = id, Stars = MissionStar.First }).ToList();
                    profile.CurrentMissions = server.State.Design.Missions.Keys.Take(1).ToList();
                    profile.TutorialCompleted = true;
                };
                try
                {
                    Game = new StartedGame();
                }
                finally
                {
                    StartedGame.BeforeStart = null;
                }
            }

            public void Dispose()
            {
                Game.Dispose();
            }
        }

        /// <summary>The Android build: a copy of the shipped settings that says "Platform": "Android".</summary>
        public sealed class AndroidGame : IDisposable
        {
            public readonly StartedGame Game;

            public AndroidGame()
            {
                var shipped = Resources.Root;
                var copy = Path.Combine(Path.GetTempPath(), "client-tests-android-" + Guid.NewGuid().ToString("N"));
                foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
                {
                    var to = Path.Combine(copy, Path.GetRelativePath(shipped, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(file, to);
                }
                var buildInfo = Path.Combine(copy, "BuildInfo.json");
                File.WriteAllText(buildInfo, File.ReadAllText(buildInfo).Replace("\"Platform\": \"Unknown\"", "\"Platform\": \"Android\""));
                Resources.Root = copy;
                NewDevice();
                // The start's account picker is declined: the player plays as a guest.
                StartedGame.BeforeConsent = "GooglePlayCancel";
                Game = new StartedGame();
                StartedGame.BeforeConsent = null;
            }

            public void Dispose()
            {
                Game.Dispose();
                Resources.Root = null;
                NewDevice();
            }

            /// <summary>As a new process would: nobody is signed in to Google Play and it isn't the social platform yet.</summary>
            private static void NewDevice()
            {
                PlayGamesPlatform.Instance.SignOut();
                Social.Active = new UnityEngine.SocialPlatforms.Local();
            }
        }

        /// <summary>A test on a started game of its own.</summary>
        public abstract class OwnGame
        {
            protected readonly StartedGame _game;

            protected OwnGame(StartedGame game)
            {
                _game = game;
            }
        }

        private static bool OnMap(StartedGame game)
        {
            return game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !SceneLoader.Instance.IsVisible, 30);
        }

        /// <summary>Settings from the map, once the map's daily reward is collected.</summary>
        private static void OpenSettings(StartedGame game)
        {
            game.RunUntil(() => Host.Scenes.Tap("_collectButton"), 5);
            Assert.True(game.RunUntil(() => Host.Scenes.Tap("_settingsButton")));
            Assert.True(game.RunUntil(() => Object.FindObjectOfType<SettingsScreenView>() != null));
        }

        /// <summary>Settings' Facebook button, then the login of the popup it opens.</summary>
        private static void LogInToFacebook(StartedGame game)
        {
            OpenSettings(game);
            Assert.True(game.RunUntil(() => Host.Scenes.Tap("_socialLoginBtn")));
            Assert.True(game.RunUntil(() => game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("SocialLoginPopup")));
            Assert.True(Host.Scenes.Tap("_socialLoginBtn"));
        }

        public class Facebook : OwnGame, IClassFixture<ReturningGame>
        {
            public Facebook(ReturningGame returning) : base(returning.Game)
            {
            }

            [Fact]
            public void ConnectingFacebookInSettingsLinksTheAccountAndItsRewardLandsOnce()
            {
                var views = _game.Injector.GetInstance<IViewManager>();
                var me = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
                var gems = _game.App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems);
                var units = _game.App.UserInfo.Units.Count;
                LogInToFacebook(_game);
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_claimBtn")));
                Assert.True(_game.RunUntil(() => _game.App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) == gems + 10));
                Assert.Equal(FB.LocalUserId, me.SocialId);
                Assert.True(_game.App.UserData.SocialLinked);
                Assert.True(me.Profile.FbConnectRewardCollected);
                Assert.Equal(units + 1, _game.App.UserInfo.Units.Count);

                // Signed out of Facebook and in again: the account is still linked and there is nothing more to claim.
                Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("SocialLoginPopup")));
                Assert.True(Host.Scenes.Tap("_socialLoginBtn"));
                Assert.True(_game.RunUntil(() => !_game.App.UserData.SocialLinked));
                LogInToFacebook(_game);
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_continueBtn")));
                Assert.False(Host.Scenes.Tap("_claimBtn"));
                Assert.True(_game.App.UserData.SocialLinked);
                Assert.Equal(gems + 10, _game.App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems));
            }
        }

        /// <summary>A second device: the Facebook user is already linked to the first device's account, whose profile is taken.</summary>
        public class FacebookOfAnotherAccount : OwnGame, IClassFixture<ReturningGame>
        {
            public FacebookOfAnotherAccount(ReturningGame returning) : base(returning.Game)
            {
            }

            [Fact]
            public void ConnectingAFacebookUserOfAnotherAccountOffersItsProfileAndTakingItSignsInToThatAccount()
            {
                Character first;
                lock (_game.Server.State)
                {
                    first = _game.Server.State.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
                    first.SocialId = FB.LocalUserId;
                    first.Profile.Name = "First device";
                }
                var views = _game.Injector.GetInstance<IViewManager>();
                LogInToFacebook(_game);
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("FacebookOverridePopup")));
                var offer = Object.FindObjectsOfType<UnityEngine.UI.Text>().Single(t => t.name == "_playerNameText");
                Assert.Equal("First device", offer.text);
                Assert.Null(_game.Server.State.FindCharacter(_game.App.UserData.CharacterId).SocialId);

                Assert.True(Host.Scenes.Tap("_noButton"));
                Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth", 10));
                Assert.True(OnMap(_game));
                Assert.Equal(first.Id, _game.App.UserData.CharacterId);
                Assert.Equal(FB.LocalUserId, first.SocialId);
            }
        }

        public class Android : OwnGame, IClassFixture<AndroidGame>
        {
            public Android(AndroidGame android) : base(android.Game)
            {
            }

            [Fact]
            public void OnTheAndroidStartTheAccountPickerIsDeclinedThenTheGooglePlayPlayerIsLinkedInSettingsAndSigningOutReturnsToThePicker()
            {
                var me = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
                Assert.Null(me.NativeId);
                OpenSettings(_game);
                var label = Object.FindObjectsOfType<LocalizedText>().Single(t => t.name == "_socialButtonText");
                Assert.Equal("SignInBtn", label.localizedKey);
                // Signed in from the settings: the picker's account is linked to the guest's account.
                Assert.True(Host.Scenes.Tap("_socialButton"));
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("GooglePlayAccount")));
                Assert.True(_game.RunUntil(() => _game.App.UserData.AuthenticationData is GooglePlayAuthenticationData));
                Assert.Equal(PlayGamesPlatform.LocalPlayerId, me.NativeId);
                Assert.Equal("SignOutBtn", label.localizedKey);
                Assert.True(Host.Scenes.Tap("_socialButton"));
                Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth", 10));
                // The next start offers the picker again; declined, the same player plays on as a guest.
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("GooglePlayCancel"), 30));
                Assert.True(OnMap(_game));
                Assert.Equal(me.Id, _game.App.UserData.CharacterId);
            }
        }
    }
}
