using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ChestReward;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Map;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using UnityEngine;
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
        private readonly GuidedBattle _play;

        public TutorialJobsTests(NewPlayer game)
        {
            _game = game;
            _play = new GuidedBattle(game);
        }

        [Fact]
        public void TheFirstMissionIsTheTutorialBattleItsGuidedMovesWinItTheWinSavesTheProgressAndContinueLeadsToTheDeckTutorial()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();

            // The map's tutorial points at the first mission's marker; its popup's dialogue goes on, then Play.
            _play.PlayTheMarkedMission("QuestMarker(Clone)/_uiItem", true);
            Assert.True(character.Saw("StartMission"));
            Assert.Contains(((int)TutorialGroup.SessionOne).ToString(), character.Profile.TutorialProgress.Split(','));

            // The tutorial's board and cards: two guardians in hand, one on the field.
            Assert.True(_game.RunUntil(() => _play.MyTurn(), 60), "the player's first turn");
            Assert.Equal("H R B Y H R B Y", _play.Colours(0));
            var left = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Left);
            Assert.Equal(new[] { 227, 233 }, left.Player.HandCards.Where(c => c != null).Select(c => c.GameCard.Unit.BaseId).ToArray());
            Assert.Equal(115, left.Units[1].Model.GameUnit.BaseId);

            // The guided swaps, each a match; the computer's scripted swaps between them match too.
            var swaps = new List<SwapResult>();
            BattleGame.Instance.StoneBoardController.Swapped += (p1, p2, result) => swaps.Add(result);
            _play.Swap(3, 1);
            Assert.True(_game.RunUntil(() => !_play.MyTurn(), 20) && _game.RunUntil(() => _play.MyTurn(), 60), "the computer's turn");
            _play.PlayGuardian(227, 0);
            _play.Swap(0, 0);
            Assert.True(_game.RunUntil(() => !_play.MyTurn(), 20) && _game.RunUntil(() => _play.MyTurn(), 60), "the computer's turn");
            _play.PlayGuardian(233, 2);
            Assert.Equal(Enumerable.Repeat(SwapResult.Valid, 4), swaps);

            _play.PlayToTheWin();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("WinBattlePopup"), 30));
            Assert.True(_game.RunUntil(() => character.Profile.TutorialProgress.Split(',').Contains(((int)TutorialGroup.StartFirstMission).ToString())));
            Assert.True(character.Saw("FinishMission"));
            // Its reward is the second tutorial battle's guardian and spell.
            Assert.Contains(character.Profile.Units, x => x.BaseId == 322);
            Assert.Contains(character.Profile.Spells, x => x.BaseId == 47);

            // The new cards' details, each closed; then Continue, once it has slid in, goes back to the map.
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("GuardianCardDetailsPopup(Clone)/_closeButton"), 20), "the new guardian's details");
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("SpellCardDetailsPopup(Clone)/_closeButton"), 20), "the new spell's details");
            Assert.True(_game.RunUntil(() => Host.Scenes.Tappable().Any(x => x.StartsWith("tap _continueButton ")), 20), "Continue shows");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_continueButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60));

            // On the map the deck tutorial points at the deck button, then from the first mission's guardian, the pool's fourth
            // and the one not in the deck, to the deck's free slot.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 30), "the deck tutorial begins");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_decksButton"));
            var builder = _game.Injector.GetInstance<INavigationService>().GetScreen<DeckBuilderScreenView>();
            Assert.True(_game.RunUntil(() => builder.GuardiansList.IsTutorial, 10), "the deck builder points at a guardian");
            Assert.Equal(322, builder.GuardiansList.Items[3].Guardian.BaseId);
            Assert.Equal(3, character.Profile.ChampionSlots.Single(s => s.IsCurrent).Deck.Units.Count);
        }
    }

    /// <summary>
    /// A returning player who won the first tutorial mission (its progress and reward on the server): the map's tutorial
    /// points at the second mission, whose battle is the second tutorial's.
    /// </summary>
    public class SecondTutorialMissionTests : IClassFixture<SecondTutorialMissionTests.AfterFirstMission>
    {
        public class AfterFirstMission : StartedGame
        {
            public AfterFirstMission() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", new[] { TutorialGroup.SessionOne, TutorialGroup.StartFirstMission, TutorialGroup.DeckGuardian, TutorialGroup.Upgrade, TutorialGroup.Evolve, TutorialGroup.DeckSpell }.Cast<int>());
                profile.CompletedMissions = new List<CompletedMission> { new CompletedMission { Id = 1001, Stars = MissionStar.First } };
                profile.CurrentMissions = new List<int> { 1002 };
                profile.Units.Add(new UserUnit { BaseId = 322, Evolve = 1, Level = 1 });
                profile.Spells.Add(new UserSpell { BaseId = 47, Evolve = 1 });
            })
            {
            }
        }

        private readonly StartedGame _game;
        private readonly GuidedBattle _play;

        public SecondTutorialMissionTests(AfterFirstMission game)
        {
            _game = game;
            _play = new GuidedBattle(game);
        }

        [Fact]
        public void TheSecondMissionIsTheSecondTutorialBattleOnItsBoardWithTheFirstMissionsReward()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();

            // The map's tutorial points at the second mission's marker, then at Play.
            _play.PlayTheMarkedMission("QuestMarker(Clone)/_uiItem 2", false);
            Assert.True(character.Saw("StartMission"));

            // Its board and cards: the deck of the four tutorial guardians, a guardian and the first mission's spell in hand,
            // a guardian on the field.
            Assert.True(_game.RunUntil(() => _play.MyTurn(), 60), "the player's first turn");
            Assert.Equal("Y G G R G B Y G", _play.Colours(0));
            var left = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Left);
            Assert.Equal(new[] { "115", "s47" }, left.Player.HandCards.Where(c => c != null).Select(c => c.GameCard.Unit != null ? c.GameCard.Unit.BaseId.ToString() : "s" + c.GameCard.Spell.BaseId).OrderBy(x => x).ToArray());
            Assert.Equal(227, left.Units[1].Model.GameUnit.BaseId);

            // The guided swaps and cards; the computer's scripted swaps between them match too.
            var swaps = new List<SwapResult>();
            BattleGame.Instance.StoneBoardController.Swapped += (p1, p2, result) => swaps.Add(result);
            _play.Swap(2, 3);
            Assert.True(_game.RunUntil(() => !_play.MyTurn(), 20) && _game.RunUntil(() => _play.MyTurn(), 60), "the computer's turn");
            _play.PlayGuardian(115, 0);
            _play.Swap(4, 2);
            Assert.True(_game.RunUntil(() => !_play.MyTurn(), 20) && _game.RunUntil(() => _play.MyTurn(), 60), "the computer's turn");
            // The spell pulled up out of the hand, then the enemy guardian it points at touched.
            var spell = left.Player.HandCards.First(c => c != null && c.GameCard.Spell != null && c.GameCard.Spell.BaseId == 47);
            Assert.True(_game.RunUntil(() => spell.IsCharged, 10), "the spell is charged");
            var point = UnityEngine.Camera.main.WorldToScreenPoint(spell.Transform.position);
            Host.Scenes.Drag(point.x, point.y, point.x, point.y + 250);
            _game.RunFrames(30);
            var right = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Right);
            var hp = right.Units[1].Model.CurrentHp;
            Assert.Equal("RightUnit 1", Host.Scenes.Touch("RightUnit 1"));
            Assert.True(_game.RunUntil(() => right.Units[1] == null || right.Units[1].Model.CurrentHp < hp, 10), "the spell hits");
            _play.NextFrame();
            _play.Swap(3, 3);
            Assert.Equal(Enumerable.Repeat(SwapResult.Valid, 5), swaps);

            _play.PlayToTheWin();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("WinBattlePopup"), 30));
            Assert.True(_game.RunUntil(() => character.Profile.TutorialProgress.Split(',').Contains(((int)TutorialGroup.StartSecondMission).ToString())));
            // The guide's frames show the rewards one by one, then Continue goes back to the map.
            for (var i = 0; i < 3; i++)
            {
                _play.NextFrame();
            }
            // Continue takes the tap once the popup's buttons have shown.
            _game.RunUntil(() => false, 3);
            Assert.True(Host.Scenes.Tap("_continueButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60));
        }
    }

    /// <summary>
    /// A returning player who won both tutorial missions: the map's tutorials lead on to the base tutorial's end.
    /// </summary>
    public class BaseTutorialTests : IClassFixture<BaseTutorialTests.AfterSecondMission>
    {
        public class AfterSecondMission : StartedGame
        {
            public AfterSecondMission() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", new[] { TutorialGroup.SessionOne, TutorialGroup.StartFirstMission, TutorialGroup.DeckGuardian, TutorialGroup.Upgrade, TutorialGroup.Evolve, TutorialGroup.DeckSpell, TutorialGroup.SessionThree, TutorialGroup.StartSecondMission }.Cast<int>());
                profile.CompletedMissions = new[] { 1001, 1002 }.Select(id => new CompletedMission { Id = id, Stars = MissionStar.First }).ToList();
                profile.CurrentMissions = new List<int> { 1003 };
                profile.Units.Add(new UserUnit { BaseId = 322, Evolve = 1, Level = 1 });
                profile.Spells.Add(new UserSpell { BaseId = 47, Evolve = 1 });
                profile.Spells.Add(new UserSpell { BaseId = 3, Evolve = 1 });
            })
            {
            }
        }

        private readonly StartedGame _game;

        public BaseTutorialTests(AfterSecondMission game)
        {
            _game = game;
        }

        [Fact]
        public void TheMapsTutorialsLeadOnToTheBaseTutorialsEndAndTheNextStartShowsTheDailyRewardAndTheChestWithoutThemAgain()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();

            // The world map's tutorial points at the first quest, the chest's at the chest.
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_quests[0]/_uiItem"), 20), "the world map's tutorial points at the first quest");
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_chestBtn"), 20), "the chest's tutorial points at the chest");
            // The chest opens; a touch on the screen after its reward brings the day's reward, collected.
            _game.RunUntil(() => false, 4);
            Assert.True(Host.Scenes.Tap("_chestView/_background"));
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup"), 10), "the day's reward shows");
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_collectButton"));
            Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup"), 10), "the day's reward is collected");

            // The last one points at the next mission, then at Play: the base tutorial is complete.
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("QuestMarker(Clone)/_uiItem 3"));
            StartMissionPopup popup = null;
            Assert.True(_game.RunUntil(() => (popup = views.GetView("StartMissionPopup") as StartMissionPopup) != null && popup.IsActiveNow && !popup.IsDisable));
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_playButton"));
            Assert.True(_game.RunUntil(() => character.Saw("CompleteTutorial") && character.Profile.TutorialCompleted, 20));
            Assert.Contains(((int)TutorialGroup.EnterToFirstBattle).ToString(), character.Profile.TutorialProgress.Split(','));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle", 30));

            // The next day's start of the same device: the day's reward and the chest, and no base tutorial again.
            var progress = character.Profile.TutorialProgress;
            lock (_game.Server.State)
            {
                character.DailyChestDate = DateTime.UtcNow.Date.AddDays(-1);
            }
            _game.Server.PushNow(character.Id, new Bye { Reason = Bye.ByeReason.NewSessionOpened });
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Auth"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_retryButton")));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60));
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup"), 20), "the day's reward shows");
            var chest = UnityEngine.Object.FindObjectOfType<ChestView>();
            Assert.True(chest.transform.parent.parent.gameObject.activeInHierarchy, "the map's chest shows");
            Assert.Equal(progress, character.Profile.TutorialProgress);
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_collectButton"));
            Assert.True(_game.RunUntil(() => views.GetCountViews() == 0, 10), "the day's reward is collected");
        }
    }

    /// <summary>
    /// A returning player past the third mission whose saved progress holds every group up to the deck's spells, and the PvP
    /// one (which would follow): the map's obelisk tutorial points at the obelisk button and guides the first draw, from the
    /// tutorial obelisk alone.
    /// </summary>
    public class ObeliskTutorialTests : IClassFixture<ObeliskTutorialTests.AfterThirdMission>
    {
        public class AfterThirdMission : StartedGame
        {
            public AfterThirdMission() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", Enumerable.Range(0, (int)TutorialGroup.DeckSpell + 1).Append((int)TutorialGroup.PvpTutorial));
                profile.TutorialCompleted = true;
                profile.CompletedMissions = new[] { 1001, 1002, 1003 }.Select(id => new CompletedMission { Id = id, Stars = MissionStar.First }).ToList();
                profile.CurrentMissions = new List<int> { 2001 };
            })
            {
            }
        }

        private readonly StartedGame _game;

        public ObeliskTutorialTests(AfterThirdMission game)
        {
            _game = game;
        }

        [Fact]
        public void TheObeliskTutorialGuidesTheFirstDrawFromTheTutorialObeliskAndSavesTheProgress()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var views = _game.Injector.GetInstance<IViewManager>();
            var screen = navigation.GetScreen<ObelisksScreenView>();
            var units = character.Profile.Units.Count;
            var coins = character.Profile.Coins;

            // The tutorial points at the obelisk button; the obelisks show the tutorial obelisk alone, its spin button pointed at.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 20), "the obelisk tutorial begins");
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_obelisksButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && screen.ObelisksListView.Items.Any()));
            Assert.True(screen.ObelisksListView.Items.Single().CurrentObelisk.IsTutorialObelisk);
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_spinButton"));

            // The spin saves the progress; the wheel stops on the card drawn, free, and its details show until closed.
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ObeliskGuardianDetails"), 30), "the card drawn shows");
            Assert.Contains(((int)TutorialGroup.Obelisk).ToString(), character.Profile.TutorialProgress.Split(','));
            Assert.Equal(units + 1, character.Profile.Units.Count);
            Assert.Equal(coins, character.Profile.Coins);
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_closeButton")));
            Assert.True(_game.RunUntil(() => views.GetCountViews() == 0));

            // The tutorial then points at the way back, which ends it; the obelisks show the others from then on.
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => !_game.App.IsTutorialMode && navigation.Navigator.GetCurrent() is WorldMap));
            Assert.True(Host.Scenes.Tap("_obelisksButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && screen.ObelisksListView.Items.Count() == 2));
            Assert.DoesNotContain(screen.ObelisksListView.Items, x => x.CurrentObelisk.IsTutorialObelisk);
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_quests[0]/_uiItem")));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView));
        }
    }

    /// <summary>
    /// A returning player past the second mission (too few won for the obelisk tutorial to begin by itself, PvP open) whose
    /// saved progress holds every group up to the deck's spells and the replay one: the obelisk button asks for the obelisk
    /// tutorial, and once it is done the PvP tutorial alone follows.
    /// </summary>
    public class ObeliskButtonTutorialTests : IClassFixture<ObeliskButtonTutorialTests.AfterSecondMission>
    {
        public class AfterSecondMission : StartedGame
        {
            public AfterSecondMission() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", Enumerable.Range(0, (int)TutorialGroup.DeckSpell + 1).Append((int)TutorialGroup.ReplayMission));
                profile.TutorialCompleted = true;
                profile.CompletedMissions = new[] { 1001, 1002 }.Select(id => new CompletedMission { Id = id, Stars = MissionStar.First }).ToList();
                profile.CurrentMissions = new List<int> { 1003 };
            })
            {
            }
        }

        private readonly StartedGame _game;

        public ObeliskButtonTutorialTests(AfterSecondMission game)
        {
            _game = game;
        }

        [Fact]
        public void TheObeliskButtonRunsTheObeliskTutorialThenOnlyThePvpOneFollows()
        {
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var views = _game.Injector.GetInstance<IViewManager>();
            var screen = navigation.GetScreen<ObelisksScreenView>();

            // No tutorial on the map; the obelisk button begins the obelisk one, which points at the button again.
            _game.RunUntil(() => false, 2);
            Assert.False(_game.App.IsTutorialMode);
            Assert.True(Host.Scenes.Tap("_obelisksButton"));
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 20), "the obelisk tutorial begins");
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_obelisksButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == screen && screen.ObelisksListView.Items.Any()));
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_spinButton"));
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("ObeliskGuardianDetails"), 30), "the card drawn shows");
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_closeButton")));
            Assert.True(_game.RunUntil(() => views.GetCountViews() == 0));
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is WorldMap));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_quests[0]/_uiItem")));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView));

            // Back on the map, the day's reward closed, the PvP tutorial points at the PvP button; the evolve-unit one, after
            // the PvP one, waits.
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup"), 20), "the day's reward shows");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("DailyRewardPopup(Clone)/_closeButton"));
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 20), "the PvP tutorial begins");
            Assert.False(_game.RunUntil(() => views.IsViewActiveAndEnabled("GuardianCardDetailsPopup"), 5), "the evolve-unit tutorial begins too");
            Assert.True(Host.Scenes.Tap("_pvpButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is Minonix.Client.Gui.Views.Screens.Pvp.PvpScreenView, 10), "the PvP screen shows");
        }
    }

    /// <summary>
    /// A returning player who won the first tutorial mission: its deck holds the three guardians it began with, and its
    /// reward the fourth. The map's deck tutorial has the fourth dragged into the deck's free slot, then leads through a
    /// guardian's details to its upgrade.
    /// </summary>
    public class DeckTutorialTests : IClassFixture<DeckTutorialTests.AfterFirstMission>
    {
        public class AfterFirstMission : StartedGame
        {
            public AfterFirstMission() : base(profile =>
            {
                Returning(profile);
                profile.CompletedMissions = new List<CompletedMission> { new CompletedMission { Id = 1001, Stars = MissionStar.First } };
                profile.CurrentMissions = new List<int> { 1002 };
                profile.Units = new[] { 115, 227, 233, 322 }.Select(id => new UserUnit { BaseId = id, Evolve = 1, Level = 1 }).ToList();
            })
            {
                // The player's deck on the server holds the first three guardians and its progress ends with the first
                // mission; the same device starts again.
                var character = Server.State.FindCharacter(App.UserData.CharacterId);
                lock (Server.State)
                {
                    var deck = character.Profile.ChampionSlots.Single(x => x.IsCurrent).Deck;
                    deck.Units = deck.Units.Take(3).ToList();
                    character.Profile.TutorialProgress = string.Join(",", (int)TutorialGroup.SessionOne, (int)TutorialGroup.StartFirstMission);
                    character.Profile.TutorialCompleted = false;
                }
                Server.PushNow(character.Id, new Bye { Reason = Bye.ByeReason.NewSessionOpened });
                if (!RunUntil(() => SceneManager.GetActiveScene().name == "Auth") || !RunUntil(() => Host.Scenes.Tap("_retryButton"))
                    || !RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60))
                {
                    throw new TimeoutException("The program did not start again.");
                }
            }
        }

        private readonly StartedGame _game;

        public DeckTutorialTests(AfterFirstMission game)
        {
            _game = game;
        }

        [Fact]
        public void TheFourthGuardianGoesIntoTheDecksFreeSlotThenAGuardianIsUpgradedAndBothTutorialsAreSaved()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var builder = navigation.GetScreen<DeckBuilderScreenView>();
            var deck = (DeckView)typeof(DeckBuilderScreenView).GetField("_guardiansDeckView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(builder);
            var play = new GuidedBattle(_game);
            Func<TutorialGroup, bool> saved = group => character.Profile.TutorialProgress.Split(',').Contains(((int)group).ToString());

            // The map's tutorial points at the deck button.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 30), "the deck tutorial begins");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_decksButton"));

            // It points from the pool's fourth guardian, the one not in the deck, to the deck's free slot; the finger drags it there.
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder && builder.GuardiansList.IsTutorial, 10), "the deck builder points at a guardian");
            _game.RunUntil(() => false, 1);
            var fourth = builder.GuardiansList.Items[3];
            Assert.Equal(322, fourth.Guardian.BaseId);
            var from = Camera.main.WorldToScreenPoint(fourth.GetComponent<Collider>().bounds.center);
            var to = Camera.main.WorldToScreenPoint(deck.Items[3].GetComponent<Collider>().bounds.center);
            Host.Scenes.Drag(from.x, from.y, to.x, to.y);
            Assert.Equal(new[] { 115, 227, 233, 322 }, deck.UnitsInDeck.Select(g => g.BaseId));

            // Then at the pool's first guardian: its details, the guide's next word, their upgrade button.
            Assert.True(_game.RunUntil(() => !builder.GuardiansList.IsTutorial, 5));
            Assert.NotNull(Host.Scenes.Touch("DeckGuardianCardView(Clone)"));
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("GuardianCardDetailsPopup"), 10), "the guardian's details show");
            play.NextFrame();
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_upgradeButton"));
            Assert.True(_game.RunUntil(() => saved(TutorialGroup.DeckGuardian) && navigation.Navigator.GetCurrent() is UpgradeEvolveScreenView, 10), "the deck tutorial is saved");

            // The upgrade tutorial: the guide shows the screen and the dust bar, then its upgrade button; the upgrade is saved.
            play.NextFrame();
            play.NextFrame();
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_upgradeButton"));
            Assert.True(_game.RunUntil(() => saved(TutorialGroup.Upgrade) && character.Profile.Units.Single(u => u.BaseId == 115).Level == 2, 10), "the guardian is upgraded");

            // Its button again goes on, then back returns to the deck builder; left for the map (through the world map's first
            // quest), the deck with the fourth guardian is the champion's.
            _game.RunUntil(() => false, 3);
            Assert.True(Host.Scenes.Tap("_upgradeButton"));
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_backButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder && views.GetCountViews() == 0, 10), "back on the deck builder");
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_quests[0]/_uiItem"), 10));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView, 10), "back on the map");
            Assert.True(_game.RunUntil(() => character.Profile.ChampionSlots.Single(x => x.IsCurrent).Deck.Units.Count == 4, 10), "the deck is saved");
        }
    }

    /// <summary>
    /// A returning player past session two's upgrade, whose deck's first guardian the upgrade brought to its level's cap and
    /// who holds the material its evolve asks for (the start's): the map's evolve tutorial guides that guardian's evolve, the
    /// deck-spell tutorial the spells' tab, and the map goes on to the second mission's tutorial.
    /// </summary>
    public class EvolveTutorialTests : IClassFixture<EvolveTutorialTests.AfterUpgrade>
    {
        public class AfterUpgrade : StartedGame
        {
            public AfterUpgrade() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", new[] { TutorialGroup.SessionOne, TutorialGroup.StartFirstMission, TutorialGroup.DeckGuardian, TutorialGroup.Upgrade }.Cast<int>());
                profile.CompletedMissions = new List<CompletedMission> { new CompletedMission { Id = 1001, Stars = MissionStar.First } };
                profile.CurrentMissions = new List<int> { 1002 };
                profile.Units = new[] { 115, 227, 233, 322 }.Select(id => new UserUnit { BaseId = id, Evolve = 1, Level = id == 115 ? 2 : 1 }).ToList();
                profile.Spells.Add(new UserSpell { BaseId = 47, Evolve = 1 });
            })
            {
            }
        }

        private readonly StartedGame _game;
        private readonly GuidedBattle _play;

        public EvolveTutorialTests(AfterUpgrade game)
        {
            _game = game;
            _play = new GuidedBattle(game);
        }

        [Fact]
        public void TheEvolveTutorialEvolvesTheUpgradedGuardianTheDeckSpellTutorialOpensTheSpellsThenTheSecondMissionsFollows()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();
            var navigation = _game.Injector.GetInstance<INavigationService>();
            var wolf = character.Profile.Units.Single(u => u.BaseId == 115);
            Func<TutorialGroup, bool> saved = group => character.Profile.TutorialProgress.Split(',').Contains(((int)group).ToString());

            // The guide points at the deck button, then at the pool's first card (the guardian at its cap), whose details
            // point at Evolve.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 30), "the evolve tutorial begins");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_decksButton"));
            var builder = navigation.GetScreen<DeckBuilderScreenView>();
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder && builder.GuardiansList.isActiveAndEnabled, 10));
            _game.RunFrames(10);
            Assert.Equal(115, builder.GuardiansList.Items[0].Guardian.BaseId);
            Assert.Equal("DeckGuardianCardView(Clone)", Host.Scenes.Touch("DeckGuardianCardView(Clone)"));
            GuardianCardDetailsPopup details = null;
            Assert.True(_game.RunUntil(() => (details = views.GetView("GuardianCardDetailsPopup") as GuardianCardDetailsPopup) != null && details.IsActiveNow, 10));
            Assert.True(details.EvolveButton.gameObject.activeInHierarchy, "the details offer the evolve");
            Assert.True(Host.Scenes.Tap("GuardianCardDetailsPopup(Clone)/_evolveButton"));

            // On the evolve screen the guide shows the evolve and its material, then points at Evolve.
            _play.NextFrame();
            _play.NextFrame();
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("EvolveScreen/_evolveButton"));
            Assert.True(_game.RunUntil(() => wolf.Evolve == 2 && saved(TutorialGroup.Evolve), 10), "the guardian evolves and the tutorial's progress is saved");
            Assert.Equal(0, character.Profile.Artifacts[1]);
            // The evolved card shows with Continue; then the guide points at Back.
            var evolve = UnityEngine.Object.FindObjectOfType<EvolveButton>();
            Assert.True(_game.RunUntil(() => evolve.gameObject.activeInHierarchy && !evolve.CurrencyImg.activeInHierarchy, 10), "Continue shows");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("EvolveScreen/_evolveButton"));
            _game.RunUntil(() => false, 3);
            Assert.True(Host.Scenes.Tap("UpgradeEvolveScreenView/_backButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder, 5));
            Assert.Equal(2, _game.App.UserInfo.Units[wolf.Id].EvolveIndex);

            // Back on the map (through the world map's first quest) the deck-spell tutorial points at the deck, then at the
            // spells' tab, then at the map button, which leads to the world map.
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_quests[0]/_uiItem"), 10));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView && views.GetCountViews() == 0, 10), "back on the map");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_decksButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder, 10));
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_changeTabsView/toggleBtns[1]/uiItem"));
            Assert.True(_game.RunUntil(() => builder.SpellsList.isActiveAndEnabled, 5), "the spells' tab opens");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => saved(TutorialGroup.DeckSpell) && navigation.Navigator.GetCurrent() is WorldMap, 10), "the deck-spell tutorial's progress is saved");

            // Through the world map's first quest, the map's next tutorial points at the second mission, then at Play.
            Assert.True(Host.Scenes.Tap("_quests[0]/_uiItem"));
            _play.PlayTheMarkedMission("QuestMarker(Clone)/_uiItem 2", false);
            Assert.True(_game.RunUntil(() => saved(TutorialGroup.SessionThree), 10), "the second mission's tutorial is saved");
        }
    }

    /// <summary>
    /// A returning player past the third mission, PvP open, whose saved progress holds every group up to the obelisk and who
    /// has no name yet: the map's PvP tutorial points at the PvP button, shows the PvP screen, points at its battle button and
    /// has the player give a name; then the PvP battle begins with its tutorial.
    /// </summary>
    public class PvpTutorialTests : IClassFixture<PvpTutorialTests.AfterObelisk>
    {
        public class AfterObelisk : StartedGame
        {
            public AfterObelisk() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", Enumerable.Range(0, (int)TutorialGroup.Obelisk + 1));
                profile.TutorialCompleted = true;
                profile.CompletedMissions = new[] { 1001, 1002, 1003 }.Select(id => new CompletedMission { Id = id, Stars = MissionStar.First }).ToList();
                profile.CurrentMissions = new List<int> { 2001 };
            })
            {
            }
        }

        private readonly StartedGame _game;
        private readonly GuidedBattle _play;

        public PvpTutorialTests(AfterObelisk game)
        {
            _game = game;
            _play = new GuidedBattle(game);
        }

        [Fact]
        public void ThePvpTutorialLeadsToThePvpScreenHasTheNameGivenAndItsTutorialPvpBattlesWinSavesIt()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();
            var navigation = _game.Injector.GetInstance<INavigationService>();

            // The guide points at the PvP button; the PvP screen shows.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 20), "the PvP tutorial begins");
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_pvpButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is Minonix.Client.Gui.Views.Screens.Pvp.PvpScreenView, 10), "the PvP screen shows");

            // The guide shows the league, then the chest, then points at the battle button, which asks for a name.
            _play.NextFrame();
            _play.NextFrame();
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_battleButton"));
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("AskNamePopup"), 10), "the name is asked for");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Type("_inputField", "Tester"));
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_confirmButton/_uiItem"));

            // The name is saved, and the PvP battle against the server's bot begins with its tutorial: the guide shows the
            // units and the timer, then the player moves first.
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle", 60), "the PvP battle loads");
            Assert.Equal("Tester", character.Profile.Name);
            Assert.True(character.Saw("BeginPvpSearch"));
            Assert.True(_game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.IsInited && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60));
            Assert.Equal(_game.Server.State.Data.Bot.Name, Assert.IsType<Minonix.Client.Battle.Settings.PvpAiBattleSettings>(_game.App.BattleSettings).OpponentName);
            for (var i = 0; i < 3; i++)
            {
                _play.NextFrame();
            }
            Assert.True(_game.RunUntil(() => _play.MyTurn(), 30), "the player's first turn");
            Assert.DoesNotContain(((int)TutorialGroup.PvpTutorial).ToString(), character.Profile.TutorialProgress.Split(','));

            // Won, the guide speaks over the win and shows the chest; then Continue ends the tutorial, whose progress is saved.
            _play.PlayToTheWin();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("WinBattlePopup"), 30));
            Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("_nextFrameButton"); Host.Scenes.Tap("_continueButton"); return Minonix.Client.Scene.SceneLoader.Instance.IsVisible; }, 60), "Continue leaves the battle");
            Assert.True(_game.RunUntil(() => character.Profile.TutorialProgress.Split(',').Contains(((int)TutorialGroup.PvpTutorial).ToString()), 10), "the progress is saved");
        }
    }

    /// <summary>
    /// A returning player with every tutorial done but the evolve-unit one, who lacks the tutorial's guardian (base id 1): the
    /// map's evolve-unit tutorial shows that guardian, then guides the player through the deck and its details to its evolve,
    /// which the server makes and whose progress it saves; the player goes back to the map.
    /// </summary>
    public class EvolveUnitTutorialTests : IClassFixture<EvolveUnitTutorialTests.BeforeEvolveUnit>
    {
        public class BeforeEvolveUnit : StartedGame
        {
            public BeforeEvolveUnit() : base(profile =>
            {
                Returning(profile);
                profile.TutorialProgress = string.Join(",", Enumerable.Range(0, (int)TutorialGroup.EvolveUnit));
                profile.Units.RemoveAll(u => u.BaseId == 1);
            })
            {
            }
        }

        private readonly StartedGame _game;

        public EvolveUnitTutorialTests(BeforeEvolveUnit game)
        {
            _game = game;
        }

        [Fact]
        public void TheEvolveUnitTutorialShowsTheGuardianThenGuidesItsEvolveWhichTheServerMakesAndSaves()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();
            var navigation = _game.Injector.GetInstance<INavigationService>();

            // The guide shows the tutorial's guardian: its details, until closed.
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 30), "the evolve-unit tutorial begins");
            GuardianCardDetailsPopup details = null;
            Assert.True(_game.RunUntil(() => (details = views.GetView("GuardianCardDetailsPopup") as GuardianCardDetailsPopup) != null && details.IsActiveNow, 10), "the guardian's details show");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_closeButton"));
            Assert.True(_game.RunUntil(() => views.GetCountViews() == 0, 10), "the details close");

            // Then it points at the deck button, at the pool's first card (that guardian), whose details point at Evolve.
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("_decksButton"));
            var builder = navigation.GetScreen<DeckBuilderScreenView>();
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder && builder.GuardiansList.isActiveAndEnabled, 10));
            _game.RunUntil(() => false, 1);
            Assert.Equal("DeckGuardianCardView(Clone)", Host.Scenes.Touch("DeckGuardianCardView(Clone)"));
            Assert.True(_game.RunUntil(() => (details = views.GetView("GuardianCardDetailsPopup") as GuardianCardDetailsPopup) != null && details.IsActiveNow, 10), "the guardian's details show again");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("GuardianCardDetailsPopup(Clone)/_evolveButton"));

            // On the evolve screen it points at Evolve: the server evolves the guardian and saves the tutorial's progress.
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is UpgradeEvolveScreenView, 10));
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("EvolveScreen/_evolveButton"));
            Assert.True(_game.RunUntil(() => character.Profile.Units.Any(u => u.BaseId == 1 && u.Evolve == 2)
                && character.Profile.TutorialProgress.Split(',').Contains(((int)TutorialGroup.EvolveUnit).ToString()), 10), "the guardian evolves and the tutorial's progress is saved");
            // The evolved card shows with Continue, which ends the tutorial.
            var evolve = UnityEngine.Object.FindObjectOfType<EvolveButton>();
            Assert.True(_game.RunUntil(() => evolve.gameObject.activeInHierarchy && !evolve.CurrencyImg.activeInHierarchy, 10), "Continue shows");
            _game.RunUntil(() => false, 1);
            Assert.True(Host.Scenes.Tap("EvolveScreen/_evolveButton"));
            Assert.True(_game.RunUntil(() => !_game.App.IsTutorialMode, 10), "the tutorial ends with the evolve");
            Assert.Equal(2, _game.App.UserInfo.Units[character.Profile.Units.Single(u => u.BaseId == 1).Id].EvolveIndex);

            // Back gives the deck, whose map button leads (through the world map's first quest) to the map.
            _game.RunUntil(() => false, 3);
            Assert.True(Host.Scenes.Tap("UpgradeEvolveScreenView/_backButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() == builder, 5));
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("_quests[0]/_uiItem"), 10));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is MapScreenView, 10), "back on the map");
        }
    }

    /// <summary>
    /// A returning player past the PvP tutorial who has won mission 2001 but lacks the guardian its second reward holds:
    /// after a lost battle the map's replay tutorial points at that mission, whose replay, started as a tutorial, is won,
    /// and the win saves the progress.
    /// </summary>
    public class ReplayMissionTutorialTests : IClassFixture<ReplayMissionTutorialTests.AfterPvpTutorial>
    {
        public class AfterPvpTutorial : StartedGame
        {
            public AfterPvpTutorial() : base(profile =>
            {
                profile.TutorialProgress = string.Join(",", Enumerable.Range(0, (int)TutorialGroup.PvpTutorial + 1));
                profile.TutorialCompleted = true;
                profile.CompletedMissions = new[] { 1001, 1002, 1003, 2001 }.Select(id => new CompletedMission { Id = id, Stars = MissionStar.First }).ToList();
                profile.CurrentMissions = new List<int> { 2001 };
                profile.Units = new[] { 115, 227, 233, 322, 4 }.Select(id => new UserUnit { BaseId = id, Evolve = 1, Level = 5 }).ToList();
            })
            {
            }
        }

        private readonly StartedGame _game;
        private readonly GuidedBattle _play;

        public ReplayMissionTutorialTests(AfterPvpTutorial game)
        {
            _game = game;
            _play = new GuidedBattle(game);
        }

        [Fact]
        public void AfterALostBattleTheTutorialPointsAtAWonMissionWhoseReplayIsWonAndSavesTheProgress()
        {
            var character = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId);
            var views = _game.Injector.GetInstance<IViewManager>();
            Func<int, QuestMarker> marker = id => UnityEngine.Object.FindObjectsOfType<QuestMarker>().SingleOrDefault(m => m.MissionId == id);

            // Mission 1003 on the first island is played again and given up from the pause menu: the map opens on the second,
            // where 2001 is current, and the world map leads to the first; each island shows the day's reward, closed, not taken.
            var navigation = _game.Injector.GetInstance<INavigationService>();
            Action closeDailyReward = () =>
            {
                Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup"), 20), "the day's reward shows");
                _game.RunFrames(10);
                Assert.True(Host.Scenes.Tap("DailyRewardPopup(Clone)/_closeButton"));
                Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("DailyRewardPopup"), 10), "the day's reward closes");
            };
            closeDailyReward();
            Assert.True(Host.Scenes.Tap("_mapButton"));
            Assert.True(_game.RunUntil(() => navigation.Navigator.GetCurrent() is WorldMap, 20), "the world map");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_quests[0]/_uiItem"));
            Assert.True(_game.RunUntil(() => marker(1003) != null, 20), "the first island");
            closeDailyReward();
            Assert.True(Host.Scenes.Tap("QuestMarker(Clone)/_uiItem " + marker(1003).PositionIndex));
            StartMissionPopup popup = null;
            Assert.True(_game.RunUntil(() => (popup = views.GetView("StartMissionPopup") as StartMissionPopup) != null && popup.IsActiveNow && !popup.IsDisable));
            Assert.True(Host.Scenes.Tap("_playButton"));
            Assert.True(_game.RunUntil(() => _play.MyTurn(), 60), "the player's first turn");
            Assert.True(Host.Scenes.Tap("_pauseButton"));
            Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("_returnOnMapButton"); return views.IsViewActiveAndEnabled("QuitBattlePopup"); }, 10), "the pause menu");
            Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("_quitButton"); return !views.IsViewActiveAndEnabled("QuitBattlePopup"); }, 20), "the battle is given up");
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("LooseBattlePopup"), 20), "the loss shows");
            Assert.True(_game.RunUntil(() => Host.Scenes.Tappable().Any(x => x.StartsWith("tap _continueButton ")), 20), "Continue shows");
            _game.RunUntil(() => false, 3);
            Assert.True(Host.Scenes.Tap("_continueButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60), "back on the map");
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("DailyRewardPopup"), 10), "the day's reward shows");
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("_collectButton"));

            // Once it is collected, the replay tutorial takes the player over the world map to the second campaign's island, where the mission won
            // whose second reward is the guardian the player lacks is pointed at.
            // (The map's screens are new with the scene, and so is their navigation.)
            navigation = _game.Injector.GetInstance<INavigationService>();
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode && navigation.Navigator.GetCurrent() is WorldMap, 30), "the replay tutorial shows the world map");
            var island = navigation.GetScreen<WorldMap>().GetCampaignById(2).GetQuest(0);
            Assert.Equal(201, island.Quest.Id);
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_quests[0]/_uiItem 2"));
            Assert.True(_game.RunUntil(() => marker(2001) != null && marker(2001).gameObject.layer == 5, 10), "the tutorial points at mission 2001");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("QuestMarker(Clone)/_uiItem " + marker(2001).PositionIndex));

            // Its popup's guide shows the artifact and the guardian it may drop, then Play, which starts it as a tutorial.
            Assert.True(_game.RunUntil(() => (popup = views.GetView("StartMissionPopup") as StartMissionPopup) != null && popup.IsActiveNow && !popup.IsDisable));
            _play.NextFrame();
            _play.NextFrame();
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap("_playButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle", 30));
            Assert.True(Assert.IsType<CampaignBattleSettings>(_game.App.BattleSettings).IsTutorial, "the replay starts as a tutorial");
            Assert.DoesNotContain(((int)TutorialGroup.ReplayMission).ToString(), character.Profile.TutorialProgress.Split(','));

            // The replay is won; the guide speaks over the win and saves the replay tutorial, and the mission's second reward is
            // the guardian.
            _play.PlayToTheWin();
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("WinBattlePopup"), 30));
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<Minonix.Client.Dialogues.DialoguePlayer>());
            Assert.True(_game.RunUntil(() => character.Profile.TutorialProgress.Split(',').Contains(((int)TutorialGroup.ReplayMission).ToString()), 10), "the progress is saved");
            Assert.Contains(character.Profile.Units, x => x.BaseId == 1);

            // The new guardian's details closed, Continue goes on to the level the mission's xp reached, then back to the map.
            Assert.True(_game.RunUntil(() => Host.Scenes.Tap("GuardianCardDetailsPopup(Clone)/_closeButton"), 20), "the new guardian's details");
            Assert.True(_game.RunUntil(() => Host.Scenes.Tappable().Any(x => x.StartsWith("tap _continueButton ")), 20), "Continue shows");
            _game.RunUntil(() => false, 3);
            Assert.True(Host.Scenes.Tap("_continueButton"));
            Assert.True(_game.RunUntil(() => views.IsViewActiveAndEnabled("LevelUpPopup") && Host.Scenes.Tappable().Any(x => x.StartsWith("tap _continueButton ")), 20), "the level up shows");
            _game.RunUntil(() => false, 2);
            Assert.True(Host.Scenes.Tap("LevelUpPopup(Clone)/_continueButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !Minonix.Client.Scene.SceneLoader.Instance.IsVisible, 60), "back on the map");
        }
    }

    /// <summary>
    /// A tutorial battle as the player plays it: the board as the Host prints it, swaps and cards by the finger.
    /// </summary>
    internal class GuidedBattle
    {
        private readonly StartedGame _game;

        public GuidedBattle(StartedGame game)
        {
            _game = game;
        }

        public bool MyTurn()
        {
            var battle = BattleGame.Instance;
            return battle != null && battle.IsInited && battle.State == BattleState.Wait && battle.CurrentPlayer != null
                && battle.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left && battle.StoneBoardController.InputAllowed
                && battle.StoneBoardManualInputController.Enabled;
        }

        /// <summary>
        /// The player's turn, and no guide's card step keeps the board from the finger (it does until it has faded out).
        /// </summary>
        private bool BoardTakesTheFinger()
        {
            return MyTurn() && !BattleGame.Instance.StoneBoardManualInputController.TutorialStepNow;
        }

        /// <summary>
        /// The stone board as the Host prints it: each row's colours and each stone's screen point.
        /// </summary>
        public string Colours(int row)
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
        public void Swap(int row, int col)
        {
            Assert.True(_game.RunUntil(BoardTakesTheFinger, 20), "the board takes the finger");
            // As a player looks at the board a moment.
            _game.RunUntil(() => false, 1);
            Drag(Point(row, col + 1), Point(row, col));
        }

        private static void Drag(float[] from, float[] to)
        {
            Host.Scenes.Drag(from[0], from[1], to[0], to[1]);
        }

        /// <summary>
        /// The player's turns until the enemy champion falls: a charged guardian in hand pulled up onto a free cell, then a
        /// swap that matches.
        /// </summary>
        public void PlayToTheWin()
        {
            var battle = BattleGame.Instance;
            var left = battle.BattleField.GetSideModel(BattleFieldSide.Left);
            while (!battle.BattleEnd)
            {
                Assert.True(_game.RunUntil(() => battle.BattleEnd || MyTurn(), 60), "the player's turn");
                if (battle.BattleEnd)
                {
                    break;
                }
                var card = left.Player.HandCards.FirstOrDefault(c => c != null && c.GameCard.Unit != null && c.IsCharged);
                var cell = Array.FindIndex(left.Units, u => u == null);
                if (card != null && cell >= 0)
                {
                    // As a player looks at the hand a moment, until the card drawn is in its place.
                    _game.RunUntil(() => false, 1);
                    PlayGuardian(card.GameCard.Unit.BaseId, cell);
                    Assert.True(_game.RunUntil(() => battle.BattleEnd || MyTurn(), 20), "the board takes the finger");
                }
                if (!battle.BattleEnd)
                {
                    AnyMatch();
                    Assert.True(_game.RunUntil(() => battle.BattleEnd || !MyTurn(), 20), "the swap ends the turn");
                }
            }
            var enemy = battle.BattleField.GetSideModel(BattleFieldSide.Right).Champion;
            Assert.True(enemy == null || enemy.Model.CurrentHp <= 0, "the battle is won");
        }

        /// <summary>
        /// The map's tutorial begins; the marker it points at is tapped, its popup's dialogue (if it has one) goes on, then Play.
        /// </summary>
        public void PlayTheMarkedMission(string marker, bool dialogue)
        {
            var views = _game.Injector.GetInstance<IViewManager>();
            Assert.True(_game.RunUntil(() => _game.App.IsTutorialMode, 30), "the map's tutorial begins");
            _game.RunFrames(10);
            Assert.True(Host.Scenes.Tap(marker));
            StartMissionPopup popup = null;
            Assert.True(_game.RunUntil(() => (popup = views.GetView("StartMissionPopup") as StartMissionPopup) != null && popup.IsActiveNow && !popup.IsDisable));
            _game.RunFrames(10);
            if (dialogue)
            {
                Assert.True(Host.Scenes.Tap("_nextFrameButton"));
                _game.RunFrames(10);
            }
            Assert.True(Host.Scenes.Tap("_playButton"));
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle", 30));
        }

        /// <summary>
        /// The guide's dialogue tapped on once it takes the tap.
        /// </summary>
        public void NextFrame()
        {
            Assert.True(_game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<tk2dUIItem>().Any(x => x.name == "_nextFrameButton" && x.enabled && x.gameObject.activeInHierarchy), 20), "the guide's dialogue takes the tap");
            Assert.True(Host.Scenes.Tap("_nextFrameButton"));
            _game.RunFrames(5);
        }

        /// <summary>
        /// A swap of two neighbours, in a row or a column, that the player sees makes a line of three on the printed board.
        /// </summary>
        public void AnyMatch()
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
                    Assert.True(_game.RunUntil(BoardTakesTheFinger, 20), "the board takes the finger");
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
        /// A charged guardian card pulled up out of the hand, then its free cell touched.
        /// </summary>
        public void PlayGuardian(int baseId, int cell)
        {
            var left = BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Left);
            Assert.True(_game.RunUntil(() => left.Player.HandCards.Any(c => c != null && c.GameCard.Unit != null && c.GameCard.Unit.BaseId == baseId && c.IsCharged)
                && !BattleGame.Instance.CardManager.EffectManager.IsProcessing, 10), "the card is charged");
            var card = left.Player.HandCards.First(c => c != null && c.GameCard.Unit != null && c.GameCard.Unit.BaseId == baseId && c.IsCharged);
            var point = UnityEngine.Camera.main.WorldToScreenPoint(card.Transform.position);
            Host.Scenes.Drag(point.x, point.y, point.x, point.y + 250);
            Assert.True(_game.RunUntil(() => left.Cells[cell].gameObject.activeSelf, 5), "the free cells light up");
            Assert.NotNull(Host.Scenes.Touch("cell Left" + cell));
            Assert.True(_game.RunUntil(() => left.Units[cell] != null && left.Units[cell].Model.GameUnit.BaseId == baseId, 20), "the guardian comes onto the field");
        }
    }
}
