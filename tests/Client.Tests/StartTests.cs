using System.Linq;
using Minonix.Client.Common.Models;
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
        public void TheStartSignsInAGuestAndReachesTheMapWithItsProfile()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            Assert.True(character.Saw("Login"));
            Assert.True(character.Saw("InitUserProfile"));

            var profile = character.Profile;
            var user = _game.App.UserInfo;
            Assert.Equal(profile.Level.CurrentLevel, user.Progress.LevelInfo.Level);
            Assert.True(user.Wallet.GetCurrencyValue(CurrencyType.Coins) > 0);
            Assert.Contains(profile.Champions, x => x.BaseId == user.UserChampions.CurrentChampion.BaseId);
        }
    }
}
