using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Scene;
using Xunit;

namespace Client.Tests
{
    [Collection("Started game")]
    public class StartTests
    {
        private readonly StartedGame _game;

        public StartTests(StartedGame game)
        {
            _game = game;
        }

        [Fact]
        public void TheStartSignsInAGuestJoinsTheChatAndReachesTheMapWithItsProfile()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            Assert.True(character.Saw("Login"));
            Assert.True(character.Saw("InitUserProfile"));
            Assert.True(_game.RunUntil(() => character.Saw("JoinChat")));

            var profile = character.Profile;
            var user = _game.App.UserInfo;
            Assert.Equal(profile.Level.CurrentLevel, user.Progress.LevelInfo.Level);
            Assert.True(user.Wallet.GetCurrencyValue(CurrencyType.Coins) > 0);
            Assert.Contains(profile.Champions, x => x.BaseId == user.UserChampions.CurrentChampion.BaseId);
        }
    }

    /// <summary>
    /// Loads the map anew, so it has a game of its own (a second start in the process).
    /// </summary>
    public class MapStartTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame _game;

        public MapStartTests(StartedGame game)
        {
            _game = game;
        }

        [Fact]
        public void TheMapOpensOnTheMapScreenThenOnTheScreenTheLoadAskedFor()
        {
            // This start, too, joined the chat.
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            Assert.True(_game.RunUntil(() => character.Saw("JoinChat")));

            var navigation = _game.Injector.GetInstance<INavigationService>();
            Assert.IsType<MapScreenView>(navigation.Navigator.GetCurrent());

            // As after a PvP battle: back to the map, on the PvP screen.
            SceneLoader.Instance.LoadScene(SceneLoader.Map).PushHandler(new OpenScreenHandler<PvpScreenView>());
            Assert.True(_game.RunUntil(() => !SceneLoader.Instance.IsVisible));

            var history = _game.Injector.GetInstance<INavigationService>().Navigator.History;
            Assert.IsType<PvpScreenView>(history.Peek());
            Assert.IsType<MapScreenView>(history.Last());
        }
    }
}
