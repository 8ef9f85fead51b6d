using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tutorials;
using GameServer;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Motor.Client.Network;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using UnityEngine.SceneManagement;
using Xunit;
using PvpInfo = Minonix.Client.Common.Models.PvpInfo;

namespace Client.Tests
{
    /// <summary>The rules the PvP jobs rest on that need no started program.</summary>
    public class PvpRulesTests
    {
        private static PvpInfo PvpInfoAt(int score)
        {
            var settings = new Settings(null) { PvpLeagues = new List<HeroesPvpLeague>() };
            var bounds = new[] { 0, 100, 200 };
            for (var i = 0; i < bounds.Length; i++)
                settings.PvpLeagues.Add(new HeroesPvpLeague(new PvpLeague { Identifier = "league" + i, MinScore = bounds[i], MaxScore = bounds[i] + 99 }, i));
            return new PvpInfo(settings, new Motor.Protocol.Messages.PvpInfo { Score = score });
        }

        [Fact]
        public void TheLeagueIsTheOneWhoseRangeHoldsTheScore()
        {
            var pvp = PvpInfoAt(150);
            Assert.Equal(1, pvp.UserLeague.Id);
            Assert.Equal("league2", pvp.NextUserLeague().Identifier);
            Assert.Equal(0, pvp.LeagueByScore(99).Id);
            Assert.Null(PvpInfoAt(250).NextUserLeague());
            Assert.Null(PvpInfoAt(300).UserLeague);
        }

        [Theory]
        [InlineData(150, 205, PvpLeagueState.Up, 2)]
        [InlineData(150, 95, PvpLeagueState.Down, 0)]
        [InlineData(150, 160, PvpLeagueState.PvpWin, 1)]
        [InlineData(150, 140, PvpLeagueState.Calm, 1)]
        public void AResultMovesTheScoreAndTheLeague(int before, int after, PvpLeagueState state, int league)
        {
            var pvp = PvpInfoAt(before);
            pvp.Update(new Motor.Protocol.Messages.PvpInfo { Score = after });
            Assert.Equal(state, pvp.PvpLeagueState);
            Assert.Equal(league, pvp.UserLeague.Id);
        }
    }

    /// <summary>Jobs 22-28: PvP search, battle, bot, results and leagues, revenge, resume, leaderboards.</summary>
    [Collection("Started game")]
    public class PvpJobsTests
    {
        private readonly StartedGame _game;

        public PvpJobsTests(StartedGame game)
        {
            _game = game;
        }

        private IApp App
        {
            get { return _game.App; }
        }

        private Character Me
        {
            get { return _game.Server.State.FindCharacter(App.UserData.CharacterId); }
        }

        /// <summary>Another player on his own connection, as a second client would be: the test plays him.</summary>
        private sealed class Opponent
        {
            private readonly StartedGame _game;
            private readonly MotorClient _client;
            private readonly List<IMessage> _received = new List<IMessage>();
            public readonly Character Character;

            public Opponent(StartedGame game)
            {
                _game = game;
                lock (game.Server.State)
                {
                    Character = game.Server.State.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
                    Character.Ticket = ObjectId.NewObjectId();
                    Character.Profile.Name = "Rival";
                    Character.Profile.CompletedMissions.Add(new CompletedMission { Id = game.Server.State.Design.PvpSettings.OpenAfterMission });
                }
                var opened = false;
                _client = new MotorClient("127.0.0.2", game.Server.TcpPort, new MotorClientConfig());
                _client.SessionOpened += (c, e) => opened = true;
                _client.MessageReceived += (c, m) => _received.Add(m);
                _client.Open();
                Assert.True(game.RunUntil(() => { _client.ProcessMessages(); return opened; }));
                Assert.IsType<LoginSuccess>(Ask(new Login { CharacterId = Character.Id, Ticket = Character.Ticket }));
            }

            public IMessage Ask(IMessage request)
            {
                IMessage reply = null;
                _client.SendMessage<IMessage>(request, (c, m) => reply = m);
                Assert.True(_game.RunUntil(() => { _client.ProcessMessages(); return reply != null; }));
                return reply;
            }

            /// <summary>The last push of this kind the server sent him.</summary>
            public T Got<T>() where T : class
            {
                _client.ProcessMessages();
                return _received.OfType<T>().LastOrDefault();
            }
        }

        /// <summary>The player and the opponent paired by the server, the opponent to move first; the player's battle is ready.</summary>
        private Opponent PairedBattle()
        {
            ReadyForPvp();
            var opponent = new Opponent(_game);
            Assert.IsType<BeginPvpSearchSuccess>(opponent.Ask(new BeginPvpSearch { ChampionId = 1 }));
            MonoSingleton<SceneLoader>.Instance.LoadPvp();
            Assert.True(_game.RunUntil(() => Me.Saw("PvpBattleReady"), 60));
            Assert.IsType<PvpBattleSettings>(App.BattleSettings);
            return opponent;
        }

        /// <summary>Other players on the server, with these scores.</summary>
        private void Players(params int[] scores)
        {
            lock (_game.Server.State)
                foreach (var score in scores)
                {
                    var other = _game.Server.State.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
                    other.Profile.Name = "p" + score;
                    other.Profile.Pvp.Score = score;
                }
        }

        /// <summary>The player's score on the server and in the program, as a finished battle leaves it.</summary>
        private void Score(int score)
        {
            lock (_game.Server.State)
                Me.Profile.Pvp.Score = score;
            App.PvpInfo.Update(new Motor.Protocol.Messages.PvpInfo { Score = score });
        }

        /// <summary>The lists LeaderboardModel holds after GetLeaderboardContentSignal has run for each.</summary>
        private Dictionary<GameEvent, ILeaderboardVo[]> Leaderboards(params GameEvent[] lists)
        {
            var model = (LeaderboardModel)_game.Injector.GetInstance<ILeaderboardModel>();
            System.Func<Dictionary<GameEvent, ILeaderboardVo[]>> held = () => new Dictionary<GameEvent, ILeaderboardVo[]>
            {
                { GameEvent.GetPvpLeaderboardTop, model.Top }, { GameEvent.GetPvpLeaderboardFriends, model.Friends },
                { GameEvent.GetPvpLeaderboardMyLeague, model.MyLeague }, { GameEvent.GetBossTopPlayers, model.BossTop },
                { GameEvent.GetBossRewards, model.BossReewards }
            };
            var before = held();
            foreach (var list in lists)
                _game.Injector.GetInstance<GetLeaderboardContentSignal>().Dispatch(list);
            Assert.True(_game.RunUntil(() => lists.All(l => held()[l] != null && held()[l] != before[l])));
            return held();
        }

        /// <summary>The player past the mission that opens PvP and the PvP tutorial, with a name.</summary>
        private void ReadyForPvp()
        {
            var opens = App.Settings.PvpSettings.OpenAfterMission;
            lock (_game.Server.State)
                if (!Me.Profile.CompletedMissions.Any(m => m.Id == opens))
                    Me.Profile.CompletedMissions.Add(new CompletedMission { Id = opens });
            App.UserInfo.CampaignProgress.CompletedMissionIds[opens] = new CompletedMission { Id = opens };
            if (!App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
                App.UserInfo.CompletedTutorials.Add(TutorialGroup.PvpTutorial);
            if (string.IsNullOrEmpty(App.UserInfo.Name.Value))
            {
                _game.Injector.GetInstance<IDataService>().SetCharacterName("Tester", () => { }, () => { });
                Assert.True(_game.RunUntil(() => !string.IsNullOrEmpty(App.UserInfo.Name.Value)));
            }
        }

        private void ToMap()
        {
            if (SceneManager.GetActiveScene().name != "Map")
                MonoSingleton<SceneLoader>.Instance.LoadScene("Map");
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !MonoSingleton<SceneLoader>.Instance.IsVisible, 60));
        }

        [Fact]
        public void APlayerWithoutThePvpTutorialSearchesATutorialBotAndGoesToBattle()
        {
            App.UserInfo.CompletedTutorials.Remove(TutorialGroup.PvpTutorial);
            MonoSingleton<SceneLoader>.Instance.LoadPvp();

            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle", 60));
            Assert.True(Me.Saw("BeginPvpSearch"));
            var settings = Assert.IsType<PvpAiBattleSettings>(App.BattleSettings);
            Assert.Equal(_game.Server.State.Data.Bot.Name, settings.OpponentName);
            ToMap();
        }

        [Fact]
        public void ASearchEndsWhenThePlayerCancelsItOrTheServerFindsNobody()
        {
            ReadyForPvp();
            var loader = MonoSingleton<SceneLoader>.Instance;
            loader.LoadPvp();
            Assert.True(_game.RunUntil(() => Me.PvpState == 1));
            Assert.True(Host.Scenes.Tap("_cancelButton"));
            Assert.True(_game.RunUntil(() => Me.Saw("CancelPvpSearch") && !loader.IsVisible));
            Assert.Equal(0, Me.PvpState);

            var bot = _game.Server.State.Data.Bot;
            _game.Server.State.Data.Bot = null;
            try
            {
                loader.LoadPvp();
                Assert.True(_game.RunUntil(() => loader.IsVisible));
                Assert.True(_game.RunUntil(() => !loader.IsVisible, 30));
            }
            finally
            {
                _game.Server.State.Data.Bot = bot;
            }
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            Assert.Null(App.BattleSettings as PvpBattleSettings);
        }

        [Fact]
        public void LeaderboardsComeFromTheStatisticsServerInOrder()
        {
            Players(700, 1300);
            var lists = Leaderboards(GameEvent.GetPvpLeaderboardTop, GameEvent.GetPvpLeaderboardFriends,
                GameEvent.GetBossTopPlayers, GameEvent.GetBossRewards);

            var top = lists[GameEvent.GetPvpLeaderboardTop];
            Assert.Equal(Enumerable.Range(1, top.Length), top.Select(v => v.Position));
            Assert.Equal(top.Select(v => v.Score).OrderByDescending(s => s), top.Select(v => v.Score));
            Assert.Equal(App.PvpInfo.LeagueByScore(1300).Identifier, top.First(v => v.Score == 1300).Identifier);
            Assert.Single(top, v => v.IsUser);
            Assert.Single(lists[GameEvent.GetPvpLeaderboardFriends], v => v.IsUser);
            Assert.Single(lists[GameEvent.GetBossTopPlayers], v => v.IsUser);
            Assert.Equal(_game.Server.State.Design.BossSettings.DefeatRewards.Count, lists[GameEvent.GetBossRewards].Length);
        }

        [Fact]
        public void MyLeagueListMarksTheLeaguesAboveAndBelowAndCountsEachPart()
        {
            Score(1500);
            Players(2500, 1800, 1200, 900, 300);

            var list = Leaderboards(GameEvent.GetPvpLeaderboardMyLeague)[GameEvent.GetPvpLeaderboardMyLeague].Cast<PvpLeaderboardVo>().ToList();

            var next = list.FindIndex(v => v.LeagueSpliterType == LeagueSpliterType.Next);
            var previous = list.FindIndex(v => v.LeagueSpliterType == LeagueSpliterType.Previous);
            Assert.True(list[next - 1].Score >= 2000 && list[next + 1].Score < 2000);
            Assert.True(list[previous - 1].Score >= 1000 && list[previous + 1].Score < 1000);
            Assert.Equal(Enumerable.Range(1, next), list.Take(next).Select(v => v.Position));
            Assert.Equal(Enumerable.Range(1, previous - next - 1), list.Skip(next + 1).Take(previous - next - 1).Select(v => v.Position));
            Assert.Equal(1, list[previous + 1].Position);
            Assert.True(list.Single(v => v.IsUser).Score == 1500);
        }
    }
}
