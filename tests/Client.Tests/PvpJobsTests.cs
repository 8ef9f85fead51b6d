using System.Collections.Generic;
using System.Linq;
using GameServer;
using Minonix.Client.Battle;
using Minonix.Client.Battle.AI;
using Minonix.Client.Battle.Emotions;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard;
using Minonix.Client.Scene;
using Minonix.Client.Scripts.Core.Services;
using Motor.Client.Network;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using UnityEngine;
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

        /// <summary>The player and the opponent paired by the server, the opponent to move first; the player's battle is ready.</summary>
        private OtherPlayer PairedBattle()
        {
            ReadyForPvp();
            var ready = Sent("PvpBattleReady");
            var opponent = new OtherPlayer(_game, setUp: character =>
            {
                character.Profile.Name = "Rival";
                character.Profile.CompletedMissions.Add(new CompletedMission { Id = _game.Server.State.Design.PvpSettings.OpenAfterMission });
            });
            Assert.IsType<BeginPvpSearchSuccess>(opponent.Ask(new BeginPvpSearch { ChampionId = 1 }));
            MonoSingleton<SceneLoader>.Instance.LoadPvp();
            Assert.True(_game.RunUntil(() => Sent("PvpBattleReady") > ready, 60));
            Assert.IsType<PvpBattleSettings>(App.BattleSettings);
            return opponent;
        }

        /// <summary>The opponent gives up (if still fighting), the player's battle ends, and the player goes back to the map.</summary>
        private void EndBattle(OtherPlayer opponent)
        {
            if (opponent.Character.PvpState >= 2)
            {
                opponent.Ask(new PvpGiveUp());
                opponent.Ask(new PvpFinishBattle { Result = PvpFinishBattle.BattleResult.Loss });
            }
            _game.RunUntil(() => Me.PvpState == 0, 10);
            ToMap();
        }

        private bool Turn(bool mine)
        {
            return _game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.CurrentPlayer != null
                && BattleGame.Instance.IsLeftSide == mine && BattleGame.Instance.State == BattleState.Wait, 30);
        }

        /// <summary>A swap that makes a match on the player's board (the opponent's, from the same seed and moves, is the same).</summary>
        private static MoveResult AMove()
        {
            return new MovesFinder(3).Find(BattleGame.Instance.StoneBoardController.Model.Stones)[0];
        }

        private static PvpMatchStones Swap(MoveResult move)
        {
            return new PvpMatchStones
            {
                PositionSrc = new PvpMatchStones.Point { X = move.position1.Col, Y = move.position1.Row },
                PositionDst = new PvpMatchStones.Point { X = move.position2.Col, Y = move.position2.Row }
            };
        }

        private static string Board()
        {
            var stones = BattleGame.Instance.StoneBoardController.Model.Stones;
            return string.Join("/", Enumerable.Range(0, stones.GetLength(0)).Select(row =>
                string.Concat(Enumerable.Range(0, stones.GetLength(1)).Select(col => (int)stones[row, col].Color))));
        }

        /// <summary>Taps the button held under the named object (a DisableableButton's item).</summary>
        private static bool TapIn(string name)
        {
            var holder = EngineLoop.SceneObjects().FirstOrDefault(o => o.activeInHierarchy && o.name == name);
            var item = holder == null ? null : holder.GetComponentInChildren<tk2dUIItem>();
            if (item != null)
                item.SimulateClick();
            return item != null;
        }

        private int Sent(string message)
        {
            lock (Me.Received)
                return Me.Received.Count(m => m == message);
        }

        private List<string> SentSince(int count)
        {
            lock (Me.Received)
                return Me.Received.Skip(count).ToList();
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

        /// <summary>The player past the mission that opens PvP, with a name.</summary>
        private void ReadyForPvp()
        {
            var opens = App.Settings.PvpSettings.OpenAfterMission;
            lock (_game.Server.State)
                if (!Me.Profile.CompletedMissions.Any(m => m.Id == opens))
                    Me.Profile.CompletedMissions.Add(new CompletedMission { Id = opens });
            App.UserInfo.CampaignProgress.CompletedMissionIds[opens] = new CompletedMission { Id = opens };
            if (string.IsNullOrEmpty(App.UserInfo.Name.Value))
            {
                _game.Injector.GetInstance<IDataService>().SetCharacterName("Tester", () => { }, () => { });
                Assert.True(_game.RunUntil(() => !string.IsNullOrEmpty(App.UserInfo.Name.Value)));
            }
        }

        /// <summary>Back to the map; a battle left unfinished there is over for the server too.</summary>
        private void ToMap()
        {
            lock (_game.Server.State)
                Me.PvpState = 0;
            if (SceneManager.GetActiveScene().name != "Map")
                MonoSingleton<SceneLoader>.Instance.LoadScene("Map");
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !MonoSingleton<SceneLoader>.Instance.IsVisible, 60));
            _game.Injector.GetInstance<IViewManager>().CloseAllViews();
        }

        [Fact]
        public void ASearchEndsWhenThePlayerCancelsItOrTheServerFindsNobody()
        {
            ReadyForPvp();
            var settings = App.BattleSettings;
            var loader = MonoSingleton<SceneLoader>.Instance;
            loader.LoadPvp();
            Assert.True(_game.RunUntil(() => Me.PvpState == 1));
            var cancels = Sent("CancelPvpSearch");
            Assert.True(Host.Scenes.Tap("_cancelButton"));
            Assert.True(_game.RunUntil(() => Sent("CancelPvpSearch") > cancels && !loader.IsVisible));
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
            Assert.Same(settings, App.BattleSettings);
        }

        [Fact]
        public void APvpBattleSharesTheSeedAndPassesCastsMovesTurnsAndEmotionsBetweenTheSides()
        {
            var seeds = new List<int>();
            var turnTime = _game.Server.State.Data.PvpTurnTime;
            BattleRandom.Instance.InitializeSeedEvent += seeds.Add;
            var opponent = PairedBattle();
            try
            {
                BattleRandom.Instance.InitializeSeedEvent -= seeds.Add;
                Assert.Equal(opponent.Got<PvpSearchCompleted>().Seed, seeds.Last());
                Assert.IsType<PvpBattleReadySuccess>(opponent.Ask(new PvpBattleReady()));
                Assert.True(Turn(false));

                var theirs = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Right).Player;
                var card = theirs.HandCards.First(c => c != null);
                theirs.ManaPool.SetMana(card.GameCard.Color, 20);
                Assert.IsType<PvpCastEntitySuccess>(opponent.Ask(new PvpCastEntity { CardId = card.GameCard.Id }));
                Assert.True(_game.RunUntil(() => !theirs.HandCards.Contains(card)));
                var board = Board();
                Assert.IsType<PvpMatchStonesSuccess>(opponent.Ask(Swap(AMove())));
                Assert.True(_game.RunUntil(() => Board() != board));
                Assert.IsType<PvpShowEmotionSuccess>(opponent.Ask(new PvpShowEmotion { Emotion = (int)Emotion.Laugh }));
                Assert.True(_game.RunUntil(() => EngineLoop.SceneObjects().Any(o => o.name == "_container" && o.activeInHierarchy)));
                Assert.IsType<PvpEndTurnSuccess>(opponent.Ask(new PvpEndTurn()));
                Assert.True(Turn(true));

                var me = BattleGame.Instance.CurrentPlayer;
                while (me.Deck.Count > 0 && !me.HandCards.Any(c => c != null && c.GameCard.Name == "Fireball"))
                    me.DrawCard(false);
                var fireball = me.HandCards.First(c => c != null && c.GameCard.Name == "Fireball");
                me.ManaPool.SetMana(fireball.GameCard.Color, 20);
                me.ShowCards();
                fireball.ThrowCard();
                Assert.True(_game.RunUntil(() => opponent.Got<PvpCastEntity>() != null && !me.HandCards.Contains(fireball)));
                Assert.Equal(fireball.GameCard.Id, opponent.Got<PvpCastEntity>().CardId);
                var mine = AMove();
                me.SwapStone(mine.position1, mine.position2);
                Assert.True(_game.RunUntil(() => opponent.Got<PvpMatchStones>() != null));
                Assert.Equal(mine.position2.Row, opponent.Got<PvpMatchStones>().PositionDst.Y);
                Assert.True(Turn(false));
                Assert.True(Host.Scenes.Tap("_emotionMenuButton"));
                Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_emotionButtons[0]") && opponent.Got<PvpShowEmotion>() != null));

                // A turn left to run out passes to the other side on both screens: the player's, then the opponent's.
                _game.Server.State.Data.PvpTurnTime = 5;
                Assert.IsType<PvpEndTurnSuccess>(opponent.Ask(new PvpEndTurn()));
                Assert.True(Turn(true));
                Assert.True(Turn(false));
                Assert.True(_game.RunUntil(() => opponent.Got<PvpActorChanged>().YourTurn));
                Assert.True(Turn(true));
                Assert.False(opponent.Got<PvpActorChanged>().YourTurn);

                // The battle goes on to its end.
                Assert.IsType<PvpGiveUpSuccess>(opponent.Ask(new PvpGiveUp()));
                Assert.True(_game.RunUntil(() => _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("WinBattlePopup")));
            }
            finally
            {
                _game.Server.State.Data.PvpTurnTime = turnTime;
                EndBattle(opponent);
            }
        }

        [Fact]
        public void ABotOpponentPlaysOnTheClientAndOnlyTheResultGoesToTheServer()
        {
            ReadyForPvp();
            var sent = SentSince(0).Count;
            MonoSingleton<SceneLoader>.Instance.LoadPvp();
            try
            {
                Assert.True(_game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.IsInited, 60));
                Assert.IsType<NetworkAiPlayerController>(BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Right).Player);
                var botSwaps = 0;
                BattleGame.Instance.StoneBoardController.Swapped += (from, to, result) => botSwaps += BattleGame.Instance.IsLeftSide ? 0 : 1;
                for (var turn = 0; turn < 3 && botSwaps == 0; turn++)
                {
                    Assert.True(_game.RunUntil(() => BattleGame.Instance.CurrentPlayer != null && BattleGame.Instance.State == BattleState.Wait, 30));
                    if (!BattleGame.Instance.IsLeftSide)
                        continue;
                    var move = AMove();
                    BattleGame.Instance.CurrentPlayer.SwapStone(move.position1, move.position2);
                    Assert.True(Turn(false));
                }
                Assert.True(_game.RunUntil(() => botSwaps > 0, 30));

                Assert.True(Host.Scenes.Tap("_capitulationButton"));
                Assert.True(_game.RunUntil(() => SentSince(sent).Contains("PvpFinishBattle")));
                Assert.Empty(SentSince(sent).Intersect(new[] { "PvpMatchStones", "PvpEndTurn", "PvpBattleReady", "PvpCastEntity" }));
                Assert.True(_game.RunUntil(() => _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("LooseBattlePopup")));
            }
            finally
            {
                ToMap();
            }
        }

        [Fact]
        public void AWonBattleRaisesTheScoreIntoTheNextLeagueWithItsRewardAndTheChestAndTellsOfTheLeague()
        {
            Score(App.Settings.PvpLeagues[1].MinScore - _game.Server.State.Data.PvpWinScore);
            lock (_game.Server.State)
                Me.Profile.Pvp.WinsForChest = App.Settings.PvpSettings.WinsForChest - 1;
            var wallet = App.UserInfo.Wallet;
            var gems = wallet.GetCurrencyValue(CurrencyType.Gems);
            var coins = wallet.GetCurrencyValue(CurrencyType.Coins);
            var opponent = PairedBattle();
            try
            {
                Assert.IsType<PvpGiveUpSuccess>(opponent.Ask(new PvpGiveUp()));

                Assert.True(_game.RunUntil(() => App.PvpInfo.Score == App.Settings.PvpLeagues[1].MinScore));
                Assert.Equal(App.Settings.PvpLeagues[1].Id, App.PvpInfo.UserLeague.Id);
                Assert.Equal(PvpLeagueState.Up, App.PvpInfo.PvpLeagueState);
                var chest = _game.Server.State.Data.PvpChest;
                var leagueGems = ((GemsGameItem)App.Settings.PvpLeagues[1].Reward[0]).Amount;
                Assert.Equal(gems + leagueGems + chest.Gems, wallet.GetCurrencyValue(CurrencyType.Gems));
                Assert.Equal(coins + chest.Coins, wallet.GetCurrencyValue(CurrencyType.Coins));
                var views = _game.Injector.GetInstance<IViewManager>();
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("WinBattlePopup")));
                Assert.True(_game.RunUntil(() => { TapIn("_continueButton"); return MonoSingleton<SceneLoader>.Instance.IsVisible; }, 30));
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("PvpLeaguesChangePopup"), 30));
            }
            finally
            {
                EndBattle(opponent);
            }
        }

        [Fact]
        public void ARevengeAskedAfterAWinIsAcceptedAndPlayed()
        {
            lock (_game.Server.State)
                Me.Profile.Pvp.WinsForChest = 0;
            var opponent = PairedBattle();
            try
            {
                opponent.Ask(new PvpGiveUp());
                opponent.Ask(new PvpFinishBattle { Result = PvpFinishBattle.BattleResult.Loss });
                Assert.True(_game.RunUntil(() => _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("WinBattlePopup")));
                var ready = Sent("PvpBattleReady");

                var asked = Sent("PvpAskRevenge");
                Assert.True(_game.RunUntil(() => { TapIn("_revengeButton"); return Sent("PvpAskRevenge") > asked; }));
                Assert.True(_game.RunUntil(() => opponent.Got<PvpRevengeAsked>() != null));
                Assert.Equal(App.UserInfo.Name.Value, opponent.Got<PvpRevengeAsked>().OpponentName);
                Assert.IsType<PvpAcceptRevengeSuccess>(opponent.Ask(new PvpAcceptRevenge()));

                Assert.True(_game.RunUntil(() => Sent("PvpBattleReady") > ready, 60));
                Assert.IsType<PvpBattleSettings>(App.BattleSettings);
            }
            finally
            {
                EndBattle(opponent);
            }
        }

        [Fact]
        public void AnAskedRevengeOpensItsPopupAndARefusalReachesTheAsker()
        {
            var opponent = PairedBattle();
            try
            {
                var finished = Sent("PvpFinishBattle");
                Assert.True(Host.Scenes.Tap("_capitulationButton"));
                Assert.True(_game.RunUntil(() => Sent("PvpFinishBattle") > finished));
                opponent.Ask(new PvpFinishBattle { Result = PvpFinishBattle.BattleResult.Win });
                Assert.IsType<PvpAskRevengeSuccess>(opponent.Ask(new PvpAskRevenge()));

                Assert.True(_game.RunUntil(() => _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("AskRevengePopup")));
                Assert.True(Host.Scenes.Tap("_refuseBtn"));
                Assert.True(_game.RunUntil(() => opponent.Got<PvpRevengeCanceled>() != null));
                Assert.Equal(PvpRevengeCanceled.CancelReason.Canceled, opponent.Got<PvpRevengeCanceled>().Reason);
            }
            finally
            {
                EndBattle(opponent);
            }
        }

        [Fact]
        public void ABotRefusesRevengeAndThePlayerIsBackOnThePvpScreen()
        {
            ReadyForPvp();
            MonoSingleton<SceneLoader>.Instance.LoadPvp();
            try
            {
                Assert.True(_game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.IsInited, 60));
                Assert.True(Host.Scenes.Tap("_capitulationButton"));
                Assert.True(_game.RunUntil(() => _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("LooseBattlePopup")));
                var sent = SentSince(0).Count;
                Assert.True(_game.RunUntil(() => { TapIn("_revengeButton"); return MonoSingleton<SceneLoader>.Instance.IsVisible; }));

                // The bot's answer comes after 45 to 57 s of game time.
                Time.timeScale = 20;
                Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !MonoSingleton<SceneLoader>.Instance.IsVisible, 60));
                Time.timeScale = 1;
                Assert.True(_game.RunUntil(() => Object.FindObjectOfType<PvpScreenView>() != null && Object.FindObjectOfType<PvpScreenView>().gameObject.activeInHierarchy));
                Assert.DoesNotContain("PvpAskRevenge", SentSince(sent));
            }
            finally
            {
                Time.timeScale = 1;
                ToMap();
            }
        }

        [Fact]
        public void AnInterruptedBattleResumesByReplayingItsHistoryIntoTheSameBoard()
        {
            var opponent = PairedBattle();
            try
            {
                opponent.Ask(new PvpBattleReady());
                Assert.True(Turn(false));
                opponent.Ask(Swap(AMove()));
                opponent.Ask(new PvpEndTurn());
                Assert.True(Turn(true));
                var mine = AMove();
                BattleGame.Instance.CurrentPlayer.SwapStone(mine.position1, mine.position2);
                Assert.True(Turn(false));
                var board = Board();

                _game.Server.PushNow(Me.Id, new Bye());

                Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name != "Battle"));
                Assert.True(_game.RunUntil(() => Sent("RestorePvpSession") > 0 && SceneManager.GetActiveScene().name == "Battle"
                    && BattleGame.Instance != null && BattleGame.Instance.IsInited && !BattleGame.Instance.Reconnect, 120));
                Assert.Equal(board, Board());
                Assert.False(BattleGame.Instance.IsLeftSide);

                // Away again while the opponent gives up: back, the player is shown the win and gains, the opponent loses.
                var win = _game.Server.State.Data.PvpWinScore;
                var score = Me.Profile.Pvp.Score + win;
                lock (_game.Server.State)
                    opponent.Character.Profile.Pvp.Score = 100;
                _game.Server.PushNow(Me.Id, new Bye());
                Assert.IsType<PvpGiveUpSuccess>(opponent.Ask(new PvpGiveUp()));
                Assert.IsType<PvpFinishBattleSuccess>(opponent.Ask(new PvpFinishBattle { Result = PvpFinishBattle.BattleResult.Loss }));
                Assert.True(_game.RunUntil(() => Sent("RestorePvpSession") > 1 && _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("WinBattlePopup"), 120));
                Assert.True(_game.RunUntil(() => Me.Profile.Pvp.Score == score && App.PvpInfo.Score == score));
                Assert.Equal(100 - win, opponent.Character.Profile.Pvp.Score);
            }
            finally
            {
                EndBattle(opponent);
            }
        }

        [Fact]
        public void TheLeaderboardOpenedFromThePvpScreenShowsTheTopAndATappedTabLoadsItsList()
        {
            ReadyForPvp();
            Players(700, 1300);
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var screen = navigation.GetScreen<PvpLeaderboardScreenView>();
            var model = (LeaderboardModel)_game.Injector.GetInstance<ILeaderboardModel>();
            var top = model.Top;
            var league = model.MyLeague;
            try
            {
                Assert.True(Host.Scenes.Tap("_pvpButton"));
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is PvpScreenView));
                _game.RunFrames(5);
                Assert.True(Host.Scenes.Tap("_leaderboardButton"));

                // Opened, it asks for the top list and shows it without a tap.
                Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && screen.LeaderboardListView.isActiveAndEnabled
                    && model.Top != top && screen.LeaderboardListView.Items.Count == model.Top.Length));
                Assert.Contains(screen.LeaderboardListView.Items, v => v.Score == 1300);
                Assert.Single(screen.LeaderboardListView.Items, v => v.IsUser);

                // The league tab, tapped, loads the player's league into its own list.
                Assert.True(Host.Scenes.Tap("toggleBtns[1]/uiItem"));
                Assert.True(_game.RunUntil(() => model.MyLeague != league && screen.MyLeagueListView.isActiveAndEnabled
                    && screen.MyLeagueListView.Items.Length == model.MyLeague.Length));
                Assert.False(screen.LeaderboardListView.gameObject.activeSelf);
            }
            finally
            {
                navigation.GoBack();
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is PvpScreenView);
                navigation.GoBack();
                _game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView);
            }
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
