using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Motor.Protocol.Messages;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// A new player's start as the tutorials guide it: the map's tutorial points at the first mission, whose battle is
    /// the tutorial's (its fixed board, its cards, the computer's scripted swaps), and its win saves the progress.
    /// </summary>
    public class TutorialJobsTests : IClassFixture<TutorialJobsTests.NewPlayer>
    {
        /// <summary>
        /// A new player's game, from the server's own start profile (it holds the guardians the first tutorial battle deals).
        /// </summary>
        public class NewPlayer : StartedGame
        {
            public NewPlayer() : base(profile => { })
            {
            }
        }

        private readonly StartedGame _game;

        public TutorialJobsTests(NewPlayer game)
        {
            _game = game;
        }

        [Fact]
        public void TheFirstMissionIsTheTutorialBattleItsGuidedMovesWinItAndTheWinSavesTheProgress()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();

            // The map's tutorial points at the first mission's marker; its popup's dialogue goes on, then Play.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 30), "the map's tutorial begins");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("QuestMarker(Clone)/_uiItem"));
            StartMissionPopup popup = null;
            Assert.True(_game.RunUntil(() => (popup = views.GetView("StartMissionPopup") as StartMissionPopup) != null && popup.IsActiveNow && !popup.IsDisable));
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_nextFrameButton"));
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_playButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle", 30));
            Assert.True(character.Saw("StartMission"));
            Assert.Contains(((int)TutorialGroup.SessionOne).ToString(), character.Profile.TutorialProgress.Split(','));

            // The tutorial's board and cards: two guardians in hand, one on the field.
            Assert.True(_game.RunUntil(() => MyTurn(), 60), "the player's first turn");
            Assert.Equal("H R B Y H R B Y", Colours(0));
            var left = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Left);
            Assert.Equal(new[] { 227, 233 }, left.Player.HandCards.Where(c => c != null).Select(c => c.GameCard.Unit.BaseId).ToArray());
            Assert.Equal(115, left.Units[1].Model.GameUnit.BaseId);

            // The guided swaps, each a match; the computer's scripted swaps between them match too.
            var swaps = new List<SwapResult>();
            BattleGame.Instance.StoneBoardController.Swapped += (p1, p2, result) => swaps.Add(result);
            Swap(3, 1);
            Assert.True(_game.RunUntil(() => !MyTurn(), 20) && _game.RunUntil(() => MyTurn(), 60), "the computer's turn");
            PlayGuardian(227, 0);
            Swap(0, 0);
            Assert.True(_game.RunUntil(() => !MyTurn(), 20) && _game.RunUntil(() => MyTurn(), 60), "the computer's turn");
            PlayGuardian(233, 2);
            Assert.Equal(Enumerable.Repeat(SwapResult.Valid, 4), swaps);

            // Free moves until the enemy champion falls.
            var battle = BattleGame.Instance;
            while (!battle.BattleEnd)
            {
                Assert.True(_game.RunUntil(() => battle.BattleEnd || MyTurn(), 60), "the player's turn");
                if (!battle.BattleEnd)
                {
                    AnyMatch();
                    Assert.True(_game.RunUntil(() => battle.BattleEnd || !MyTurn(), 20), "the swap ends the turn");
                }
            }
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("WinBattlePopup"), 30));
            Assert.True(_game.RunUntil(() => character.Profile.TutorialProgress.Split(',').Contains(((int)TutorialGroup.StartFirstMission).ToString())));
            Assert.True(character.Saw("FinishMission"));
        }

        private static bool MyTurn()
        {
            var battle = BattleGame.Instance;
            return battle != null && battle.IsInited && battle.State == BattleState.Wait && battle.CurrentPlayer != null
                && battle.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left && battle.StoneBoardController.InputAllowed
                && battle.StoneBoardManualInputController.Enabled;
        }

        /// <summary>
        /// The stone board as the Host prints it: each row's colours and each stone's screen point.
        /// </summary>
        private static string Colours(int row)
        {
            return string.Join(" ", Regex.Matches(Host.Scenes.Board()[row], @"(\w)\(").Select(m => m.Groups[1].Value));
        }

        private static float[] Point(int row, int col)
        {
            var m = Regex.Matches(Host.Scenes.Board()[row], @"\((-?\d+),(-?\d+)\)")[col];
            return new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// The stone at (row, col + 1) dragged onto its left neighbour.
        /// </summary>
        private void Swap(int row, int col)
        {
            Assert.True(_game.RunUntil(() => MyTurn(), 20), "the board takes the finger");
            // As a player looks at the board a moment.
            _game.RunUntil(() => false, 1);
            Drag(Point(row, col + 1), Point(row, col));
        }

        private static void Drag(float[] from, float[] to)
        {
            Host.Scenes.Drag(from[0], from[1], to[0], to[1]);
        }

        /// <summary>
        /// A swap of two neighbours, in a row or a column, that the player sees makes a line of three on the printed board.
        /// </summary>
        private void AnyMatch()
        {
            var board = Enumerable.Range(0, 5).Select(r => Colours(r).Split(' ')).ToArray();
            for (var r = 0; r < board.Length; r++)
            for (var c = 0; c < board[r].Length; c++)
            foreach (var (r2, c2) in new[] { (r, c + 1), (r + 1, c) })
            {
                if (r2 >= board.Length || c2 >= board[r].Length) continue;
                var b = board.Select(x => x.ToArray()).ToArray();
                b[r][c] = board[r2][c2];
                b[r2][c2] = board[r][c];
                if (Lines(b))
                {
                    Assert.True(_game.RunUntil(() => MyTurn(), 20), "the board takes the finger");
                    Drag(Point(r2, c2), Point(r, c));
                    return;
                }
            }
            Assert.Fail("no move on the board");
        }

        private static bool Lines(string[][] b)
        {
            for (var r = 0; r < b.Length; r++)
            for (var c = 0; c < b[r].Length; c++)
            {
                if (c + 2 < b[r].Length && b[r][c] == b[r][c + 1] && b[r][c] == b[r][c + 2]) return true;
                if (r + 2 < b.Length && b[r][c] == b[r + 1][c] && b[r][c] == b[r + 2][c]) return true;
            }
            return false;
        }

        /// <summary>
        /// The tutorial's charged guardian card pulled up out of the hand, then its cell touched.
        /// </summary>
        private void PlayGuardian(int baseId, int cell)
        {
            var left = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Left);
            Assert.True(_game.RunUntil(() => left.Player.HandCards.Any(c => c != null && c.GameCard.Unit.BaseId == baseId && c.IsCharged), 10), "the card is charged");
            var card = left.Player.HandCards.First(c => c != null && c.GameCard.Unit.BaseId == baseId);
            var point = UnityEngine.Camera.main.WorldToScreenPoint(card.Transform.position);
            Host.Scenes.Drag(point.x, point.y, point.x, point.y + 250);
            Assert.True(_game.RunUntil(() => left.Cells[cell].gameObject.activeSelf, 5), "the free cells light up");
            Assert.NotNull(Host.Scenes.Touch("cell Left" + cell));
            Assert.True(_game.RunUntil(() => left.Units.Any(u => u != null && u.Model.GameUnit.BaseId == baseId), 20), "the guardian comes onto the field");
        }
    }
}
