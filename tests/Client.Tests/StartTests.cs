using System.Linq;
using Minonix.Client.Common.Models;
using Xunit;

namespace Client.Tests
{
    public class StartTests : IClassFixture<StartedGame>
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
            Assert.Equal(profile.Coins, user.Wallet.GetCurrencyValue(CurrencyType.Coins));
            Assert.Equal(profile.Gems, user.Wallet.GetCurrencyValue(CurrencyType.Gems));
            Assert.Equal(profile.ChampionSlots.First(x => x.ChampionId.HasValue).ChampionId,
                user.UserChampions.CurrentChampion.BaseId);
        }
    }
}
