using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle;
using Minonix.Client.Battle.AI;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Emotions;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Map;
using Minonix.Client.Scene;
using Motor.Shared.Enums;
using UnityEngine.SceneManagement;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Jobs 5-11: a mission previewed and started from the campaign map, its battle played by the
    /// calls the touch input makes, the computer's turn, and the finish with its reward; then the
    /// battle rules they rest on.
    /// </summary>
    [Collection("Started game")]
    public class BattleJobsTests : IDisposable
    {
        private static readonly Dictionary<char, StoneColor> Colors = new Dictionary<char, StoneColor>
        {
            { 'R', StoneColor.Red }, { 'G', StoneColor.Green }, { 'B', StoneColor.Blue }, { 'Y', StoneColor.Yellow }, { 'H', StoneColor.Heal }
        };

        // No line of three; swapping (0,2) and (0,3) makes one, swapping (4,0) and (4,1) none.
        private static readonly string[] Board1 = { "RRGRBYBG", "GBYGYHGB", "BYHBRGYH", "YGRYHBRY", "HBYHGRHB" };

        private readonly StartedGame _game;

        public BattleJobsTests(StartedGame game)
        {
            _game = game;
        }

        /// <summary>
        /// Back on the map, for the other tests on the started game.
        /// </summary>
        public void Dispose()
        {
            ToMap();
            _game.Injector.GetInstance<IViewManager>().CloseAllViews();
        }

        // Job 5
        [Fact]
        public void AMissionTappedOnTheMapOpensItsPreviewWithTheDropsTheServerNames()
        {
            var popup = OpenPreview(1001);

            Assert.True(Saw("GetMissionRewardInfo"));
            // Mission 1001 drops the guardian 3 and the artifact 1.
            Assert.Equal(2, popup.MayDropContent.GetComponent<CampaignMayDropContent>().RewardInfoList.Items.Count);
            popup.Close();
        }

        // Job 6
        [Fact]
        public void PlayChecksTheEnergyStartsTheMissionFromItsFirstWaveAndTakesTheEnergy()
        {
            OpenPreview(1001);
            var noEnergy = 0;
            Action<NotEnoughEnergyData> onNoEnergy = data => noEnergy++;
            _game.Injector.GetInstance<NoEnergySignal>().AddListener(onNoEnergy);
            var energy = _game.App.UserInfo.Energy.Value;
            _game.App.UserInfo.Energy.Change(1);
            Assert.True(Host.Scenes.Tap("_playButton"));
            _game.Injector.GetInstance<NoEnergySignal>().RemoveListener(onNoEnergy);
            Assert.Equal(1, noEnergy);

            // The player leaves the energy offer once it shows, and taps the mission again with the
            // energy back.
            var views = _game.Injector.GetInstance<IViewManager>();
            _game.RunUntil(() => views.IsViewActiveAndEnabled("NotEnoughEnergyPopup"), 5);
            views.CloseAllViews();
            _game.App.UserInfo.Energy.Change(energy);
            OpenPreview(1001);
            Assert.True(Host.Scenes.Tap("_playButton"));
            Assert.True(_game.RunUntil(() => BattleGame.Instance != null && BattleGame.Instance.IsInited, 40));

            Assert.True(Saw("StartMission"));
            var settings = Assert.IsType<CampaignBattleSettings>(_game.App.BattleSettings);
            Assert.Equal(1001, settings.CurrentMission.MissionId);
            // The opponent is the first wave's champion.
            Assert.Equal(20, BattleGame.Instance.BattleField.GetSideModel(BattleFieldSide.Right).Champion.Model.MaxHp);
            Assert.Equal(energy - 2, _game.App.UserInfo.Energy.Value);
        }

        // Jobs 7 and 9
        [Fact]
        public void AMatchChargesTheGuardiansOfItsColourAndTheManaPoolAndTheGuardianAttacks()
        {
            var battle = Battle();
            var unit = battle.BattleField.GetSideModel(BattleFieldSide.Left).Units.First(u => u != null);
            // Its passive skill (Thorns) fired when it came onto the field.
            Assert.Equal(1, unit.Model.AmountDeflect);
            var color = (StoneColor)(int)unit.Model.ColorType.Value;
            var board = battle.StoneBoardController;
            board.SetStone(0, 0, color);
            board.SetStone(0, 1, color);
            board.SetStone(0, 2, color == StoneColor.Blue ? StoneColor.Red : StoneColor.Blue);
            board.SetStone(0, 3, color);
            var mana = battle.CurrentPlayer.ManaPool.GetAmount(unit.Model.ColorType.Value);
            var results = new List<SwapResult>();
            board.Swapped += (p1, p2, result) => results.Add(result);
            IUnitController target = null;
            var damage = 0;
            Action<UnitController, IUnitController> onAttacked = (attacker, attacked) =>
            {
                if (attacker == unit)
                {
                    target = attacked;
                    damage = attacked.Model.MaxHp - attacked.Model.CurrentHp;
                }
            };
            UnitController.Attacked += onAttacked;

            // The finger drags the stone at (0,3) onto its left neighbour.
            var from = Cell(0, 3);
            var to = Cell(0, 2);
            Host.Scenes.Drag(from[0], from[1], to[0], to[1]);
            Assert.True(_game.RunUntil(() => battle.BattleEnd || battle.CurrentPlayer.BattleFieldSide == BattleFieldSide.Right, 30));
            UnitController.Attacked -= onAttacked;

            Assert.Equal(new[] { SwapResult.Valid }, results);
            Assert.True(battle.BattleField.GetSideModel(BattleFieldSide.Left).Player.ManaPool.GetAmount(unit.Model.ColorType.Value) >= mana + 3);
            // The charged guardian struck the enemy in its slot, or the champion behind an empty one.
            Assert.NotNull(target);
            Assert.True(_game.RunUntil(() => target.Model.MaxHp - target.Model.CurrentHp > damage, 5), "the hit lands");
        }

        // Job 8
        [Fact]
        public void AReadySpellIsCastWithItsManaOnItsTarget()
        {
            var battle = Battle();
            var player = battle.CurrentPlayer;
            while (player.Deck.Count > 0 && !player.HandCards.Any(c => c != null && c.GameCard.Name == "Fireball"))
            {
                player.DrawCard(false);
            }
            var fireball = player.HandCards.First(c => c != null && c.GameCard.Name == "Fireball");
            player.ManaPool.SetMana(ColorType.Red, 4);
            player.ShowCards();
            var champion = battle.BattleField.GetSideModel(BattleFieldSide.Right).Champion;
            var hp = champion.Model.CurrentHp;

            Assert.True(fireball.IsCharged);
            PullUp(fireball);
            Assert.True(_game.RunUntil(() => !player.HandCards.Contains(fireball), 10));

            // 5 damage, or 8 once the spell has evolved.
            Assert.Equal(hp - ((Motor.Model.Effect.DamageEffect)fireball.GameCard.Spell.Effects[0]).Amount, champion.Model.CurrentHp);
            Assert.Equal(1, player.ManaPool.GetAmount(ColorType.Red));
        }

        // Job 8
        [Fact]
        public void AReadyGuardianCardPulledFromTheHandIsPlacedInTheFreeCellTouched()
        {
            var battle = Battle();
            var player = battle.CurrentPlayer;
            while (player.Deck.Count > 0 && !player.HandCards.Any(c => c != null && c.GameCard.Unit != null))
            {
                player.DrawCard(false);
            }
            var card = player.HandCards.First(c => c != null && c.GameCard.Unit != null);
            player.ManaPool.SetMana(card.GameCard.Color, card.GameCard.ManaCost);
            player.ShowCards();
            var side = battle.BattleField.GetSideModel(BattleFieldSide.Left);
            var free = Array.FindIndex(side.Units, u => u == null);
            Assert.True(card.IsCharged && free >= 0);

            PullUp(card);
            Assert.True(_game.RunUntil(() => side.Cells[free].gameObject.activeSelf, 5), "the free cells light up");
            Host.Scenes.Touch("cell Left" + free);

            Assert.True(_game.RunUntil(() => side.Units[free] != null && !player.HandCards.Contains(card), 10), "the guardian takes the cell");
            Assert.Equal(card.GameCard.Unit.Id, side.Units[free].Model.GameUnit.Id);
            Assert.Equal(0, player.ManaPool.GetAmount(card.GameCard.Color));
        }

        // Job 10
        [Fact]
        public void TheComputerGreetsSummonsItsReadyGuardianAndSwapsAMove()
        {
            var battle = Battle();
            var right = battle.BattleField.GetSideModel(BattleFieldSide.Right);
            Assert.True(_game.RunUntil(() => RightBubble().activeSelf, 5), "the bot greets at the start");

            var units = right.Units.Count(u => u != null);
            var results = new List<SwapResult>();
            battle.StoneBoardController.Swapped += (p1, p2, result) => { if (battle.CurrentPlayer == right.Player) results.Add(result); };
            // Its guardian comes into its hand on its second turn; its mana is made plenty.
            for (var turn = 0; turn < 2; turn++)
            {
                right.Player.ManaPool.SetMana(ColorType.Green, 12);
                var move = new MovesFinder(3).Find(battle.StoneBoardController.Model.Stones)[0];
                battle.SwapStones(move.position1, move.position2);
                Assert.True(_game.RunUntil(() => battle.CurrentPlayer == right.Player, 30));
                Assert.True(_game.RunUntil(() => battle.State == BattleState.Wait && battle.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left, 40));
            }

            Assert.Equal(new[] { SwapResult.Valid, SwapResult.Valid }, results);
            Assert.Equal(units + 1, right.Units.Count(u => u != null));
        }

        // Job 11, and job 5's quest reward
        [Fact]
        public void AWonMissionGoesToTheServerItsRewardsLandAndTheQuestRewardIsClaimedOnTheMap()
        {
            var battle = Battle(1003);
            var coins = _game.App.UserInfo.Wallet.GetCurrencyValue(Minonix.Client.Common.Models.CurrencyType.Coins);
            var units = _game.App.UserInfo.Units.Count;
            // On the server the player is this mission's 30 xp short of the next level, and has not
            // won it yet (tests that open the clans mark it won).
            var profile = _game.Server.State.FindCharacter(_game.App.UserData.CharacterId).Profile;
            var next = _game.App.Settings.UserProgressSettings.Levelups.First(l => l.Level == profile.Level.CurrentLevel + 1);
            lock (_game.Server.State)
            {
                profile.Xp = next.Xp - 30;
                profile.CompletedMissions.RemoveAll(m => m.Id == 1003);
            }
            bool? won = null;
            battle.OnBattleEnd += w => won = w;
            var opened = new List<string>();
            Action<string, IValueObject, ViewLayer> onAdd = (name, data, layer) => opened.Add(name);
            var views = _game.Injector.GetInstance<IViewManager>();
            views.OnAddView += onAdd;

            var champion = battle.BattleField.GetSideModel(BattleFieldSide.Right).Champion;
            champion.Damage(champion.Model.CurrentHp);
            Assert.True(_game.RunUntil(() => _game.App.UserInfo.QuestReward != null, 20), "the quest's reward comes with its last mission");

            Assert.True(won);
            Assert.True(Saw("FinishMission"));
            // 60 coins, the guardian 4 and 30 xp for mission 1003, which completes the quest.
            Assert.Equal(coins + 60, _game.App.UserInfo.Wallet.GetCurrencyValue(Minonix.Client.Common.Models.CurrencyType.Coins));
            Assert.Equal(units + 1, _game.App.UserInfo.Units.Count);
            // Its first star: none of its guardians was killed.
            Assert.Equal(MissionStar.First, _game.App.UserInfo.CampaignProgress.CompletedMissionIds[1003].Stars);

            // The new guardian's details show over the win popup; a tap on a close button closes the
            // details, the topmost popup, and leaves the win popup.
            Assert.True(_game.RunUntil(() => Host.Scenes.Tappable().Any(l => l.StartsWith("tap _closeButton ") && l.Contains("GuardianCardDetailsPopup")), 20), "the new card's details show");
            Assert.True(Host.Scenes.Tap("_closeButton"));
            Assert.True(_game.RunUntil(() => !views.IsViewActiveAndEnabled("GuardianCardDetailsPopup"), 5), "the details close");
            Assert.True(views.IsViewActiveAndEnabled("WinBattlePopup"));

            // On from the win popup through the level-up popup to the map, whose island then
            // offers the quest's reward, the guardian 4, after the day's reward (put away here:
            // its collect waits for the reward's art).
            ToMap();
            var daily = views.GetView("DailyRewardPopup");
            if (daily != null)
            {
                daily.Close();
            }
            Assert.True(_game.RunUntil(() => Tap("IslandRewardPopup", "_claimRewardButton") || _game.App.UserInfo.QuestReward == null, 20), "the quest's reward is claimed");
            views.OnAddView -= onAdd;
            Assert.Equal(new[] { "WinBattlePopup", "LevelUpPopup", "IslandRewardPopup" }, opened.Intersect(new[] { "WinBattlePopup", "LevelUpPopup", "IslandRewardPopup" }));
            Assert.Equal(next.Level, _game.App.UserInfo.Progress.LevelInfo.Level);
            Assert.Equal(units + 2, _game.App.UserInfo.Units.Count);
        }

        // Job 7
        [Fact]
        public void ASwapThatMakesNoMatchIsRefusedAndUndoneAndTheNextDragIsTaken()
        {
            var battle = Battle();
            var board = battle.StoneBoardController;
            for (var row = 0; row < Board1.Length; row++)
            {
                for (var col = 0; col < Board1[row].Length; col++)
                {
                    board.SetStone(row, col, Colors[Board1[row][col]]);
                }
            }
            var play = new GuidedBattle(_game);
            Assert.True(_game.RunUntil(() => play.Colours(0) == string.Join(" ", Board1[0].ToCharArray()), 20), "the board shows its stones");
            var results = new List<SwapResult>();
            board.Swapped += (p1, p2, result) => results.Add(result);

            // The finger drags (4,1) onto (4,0): no match, the stones go back, and it is still the player's turn.
            play.Swap(4, 0);
            Assert.True(_game.RunUntil(() => results.Count == 1, 20), "the swap turns back");
            Assert.Equal(SwapResult.Invalid, results[0]);
            Assert.Equal(Board1, Rows(board.Model));
            Assert.Equal(BattleFieldSide.Left, battle.CurrentPlayer.BattleFieldSide);

            // The next drag, (0,3) onto (0,2), is taken and matches.
            play.Swap(0, 2);
            Assert.True(_game.RunUntil(() => results.Count == 2, 20), "the second swap is taken");
            Assert.Equal(new[] { SwapResult.Invalid, SwapResult.Valid }, results);
        }

        [Fact]
        public void AnLComboCountsAsOneBaseMatchEvenInACascade()
        {
            // Swapping (2,2) and (2,3) gives B at (2,0..2) and (2..4,2).
            var model = Board("RGYRGYRG", "YRGYHRGY", "BBRBYHYR", "GHBRGYRG", "RGBYRGYR");
            List<Match> found = null;
            model.Matched += (isCascade, matches) => { if (!isCascade) found = matches; };

            model.SwapStones(new GridPosition(2, 2), new GridPosition(2, 3));

            var match = Assert.Single(found);
            Assert.Equal(5, match.ElementCount);
            var battle = Battle();
            var processor = new BattleSpheresProcessor(_game.App, _game.App.Settings, battle, battle.BattleField);
            processor.ProcessMatch(match, true, BattleFieldSide.Right);
            Assert.Equal(new[] { match }, processor.BaseMatches);
            var fresh = new Match(Enumerable.Range(0, 3).Select(col => new GridStone(Stone(StoneColor.Blue, false), new GridPosition(0, col))), 1);
            processor.ProcessMatch(fresh, true, BattleFieldSide.Right);
            Assert.Equal(1, processor.CascadeMatchesCount);
        }

        [Fact]
        public void ACascadeRefillsFromTheSeedTheSameWayTwice()
        {
            Func<string> play = () =>
            {
                BattleRandom.Instance.Initialize(7);
                var model = _game.Injector.GetInstance<IStoneBoardModel>();
                var fallen = new List<StoneColor>();
                model.Fell += (shifts, stones) => fallen.AddRange(stones.Where(c => c != null).SelectMany(c => c).Select(s => s.Color));
                model.RowCount = Board1.Length;
                model.ColCount = Board1[0].Length;
                model.Init(new Dictionary<StoneColor, int> { { StoneColor.Heal, 10 }, { StoneColor.Yellow, 20 }, { StoneColor.Red, 20 }, { StoneColor.Green, 25 }, { StoneColor.Blue, 25 } });
                model.Fill(Set(Board1));
                model.SwapStones(new GridPosition(0, 2), new GridPosition(0, 3));
                Assert.NotEmpty(fallen);
                return string.Join(",", fallen) + "|" + string.Join("/", Rows(model));
            };

            Assert.Equal(play(), play());
        }

        [Fact]
        public void AGuardianOfThePlayersOwnThatDiesIsNoKillOfHis()
        {
            var battle = Battle();
            var left = battle.BattleField.GetSideModel(BattleFieldSide.Left);
            var unit = left.Units.First(u => u != null);

            unit.Damage(unit.Model.CurrentHp);

            Assert.True(_game.RunUntil(() => !left.Units.Contains(unit), 5), "the guardian leaves the field");
            Assert.Equal(0, left.Player.KilledEnemyUnits);
        }

        [Fact]
        public void DamageTakesTheCriticalHitDeflectAndProtectionAndAChampionAtZeroHpLoses()
        {
            var battle = Battle();
            bool? won = null;
            battle.OnBattleEnd += w => won = w;
            var target = battle.BattleField.GetSideModel(BattleFieldSide.Right).Champion;
            var attacker = battle.BattleField.GetSideModel(BattleFieldSide.Left).Champion;
            target.Model.MaxHp = attacker.Model.MaxHp = 100;
            target.Model.CurrentHp = attacker.Model.CurrentHp = 100;
            target.Model.ChangeDeflect(50, true);
            target.Model.ChangeDeflect(1, false);
            target.Model.ChangeProtection(20, true);
            target.Model.ChangeProtection(2, false);

            // 10 critical = 15; 50% + 1 of it (9) goes back; 20% (3) and 2 are blocked.
            target.Damage(10, false, true, attacker);
            Assert.Equal(90, target.Model.CurrentHp);
            Assert.Equal(91, attacker.Model.CurrentHp);

            // Protection above the hit leaves 0, never a heal.
            target.Damage(3, false, false, null);
            Assert.Equal(90, target.Model.CurrentHp);

            attacker.Damage(90);
            Assert.False(battle.BattleEnd);
            attacker.Damage(1);
            Assert.True(battle.BattleEnd);
            Assert.False(won);
            Assert.True(_game.RunUntil(() => _game.Injector.GetInstance<IViewManager>().IsViewActiveAndEnabled("LooseBattlePopup"), 20), "the loss popup opens");
        }

        private bool Saw(string message)
        {
            return _game.Server.State.FindCharacter(_game.App.UserData.CharacterId).Saw(message);
        }

        private StartMissionPopup OpenPreview(int missionId)
        {
            var views = _game.Injector.GetInstance<IViewManager>();
            // What the map opened by itself (the daily reward) is put away first.
            views.CloseAllViews();
            // The tap on the mission's marker on the island, the K-th of the island's markers as they are numbered.
            var marker = UnityEngine.Object.FindObjectsOfType<QuestMarker>().Single(m => m.MissionId == missionId);
            Assert.True(Host.Scenes.Tap("QuestMarker(Clone)/_uiItem " + marker.PositionIndex));
            StartMissionPopup popup = null;
            Assert.True(_game.RunUntil(() => (popup = views.GetView("StartMissionPopup") as StartMissionPopup) != null && !popup.IsDisable
                && popup.MayDropContent.GetComponent<CampaignMayDropContent>().RewardInfoList.Items.Count > 0), "the preview gets its drops");
            return popup;
        }

        private void ToMap()
        {
            if (SceneManager.GetActiveScene().name == "Battle" && !BattleGame.Instance.BattleEnd)
            {
                // Quit from the pause menu: its way back to the map, then the quit's confirmation.
                var views = _game.Injector.GetInstance<IViewManager>();
                Assert.True(Host.Scenes.Tap("_pauseButton"));
                Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("_returnOnMapButton"); return views.IsViewActiveAndEnabled("QuitBattlePopup"); }, 10), "the pause menu");
                Assert.True(_game.RunUntil(() => { Host.Scenes.Tap("_quitButton"); return !views.IsViewActiveAndEnabled("QuitBattlePopup"); }, 20), "the battle is given up");
            }
            // Taps on through the result popup, new cards' details and a level-up popup once their
            // buttons take taps.
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Map" && !SceneLoader.Instance.IsVisible || Tap("GuardianCardDetailsPopup", "_closeButton")
                || Tap("SpellCardDetailsPopup", "_closeButton") || Tap("LevelUpPopup", "_continueButton") || Tap("WinBattlePopup", "_continueButton")
                || Tap("LooseBattlePopup", "_continueButton"), 40), "back on the map");
        }

        private bool Tap(string view, string button)
        {
            var popup = _game.Injector.GetInstance<IViewManager>().GetView(view);
            if (popup != null)
            {
                foreach (var item in popup.GetComponentsInChildren<tk2dUIItem>().Where(i => i.name == button))
                {
                    item.SimulateClick();
                }
            }
            return false;
        }

        /// <summary>
        /// A battle of that mission started from the map, at the player's turn.
        /// </summary>
        private BattleGame Battle(int missionId = 1001)
        {
            _game.Injector.GetInstance<StartMissionSignal>().Dispatch(missionId);
            Assert.True(_game.RunUntil(() => SceneManager.GetActiveScene().name == "Battle" && BattleGame.Instance != null && BattleGame.Instance.IsInited, 40), "the battle starts");
            var battle = BattleGame.Instance;
            Assert.True(_game.RunUntil(() => battle.State == BattleState.Wait && battle.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left, 40), "the player's turn");
            return battle;
        }

        /// <summary>
        /// A stone board cell's screen point, as the Host's board shows it ("R(388,446)").
        /// </summary>
        private static float[] Cell(int row, int col)
        {
            var cell = Host.Scenes.Board()[row].Split(' ')[col + 1];
            return cell.Substring(2, cell.Length - 3).Split(',').Select(float.Parse).ToArray();
        }

        /// <summary>
        /// The finger pulls the card up out of the hand, over the stone board, and lets it go.
        /// </summary>
        private void PullUp(BaseCard card)
        {
            // The finger takes the card where it shows once a card drawn into the hand has slid into place.
            UnityEngine.Vector3 last;
            do
            {
                last = card.Transform.position;
                _game.RunFrames(5);
            }
            while (card.Transform.position != last);
            var point = UnityEngine.Camera.main.WorldToScreenPoint(card.Transform.position);
            Host.Scenes.Drag(point.x, point.y, point.x, point.y + 250);
        }

        private UnityEngine.GameObject RightBubble()
        {
            var view = UnityEngine.Object.FindObjectOfType<EmotionView>();
            var container = (SideEmotionContainer)typeof(EmotionView).GetField("_rightSideContainer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            return container.Container;
        }

        private IStoneModel Stone(StoneColor color, bool visible = true)
        {
            var stone = _game.Injector.GetInstance<IStoneModel>();
            stone.Color = color;
            stone.IsVisible = visible;
            return stone;
        }

        private IStoneModel[,] Set(string[] rows)
        {
            var set = new IStoneModel[rows.Length, rows[0].Length];
            for (var row = 0; row < rows.Length; row++)
            {
                for (var col = 0; col < rows[row].Length; col++)
                {
                    set[row, col] = Stone(Colors[rows[row][col]]);
                }
            }
            return set;
        }

        private IStoneBoardModel Board(params string[] rows)
        {
            var model = _game.Injector.GetInstance<IStoneBoardModel>();
            model.RowCount = rows.Length;
            model.ColCount = rows[0].Length;
            model.Init(null);
            model.Fill(Set(rows));
            return model;
        }

        private static string[] Rows(IStoneBoardModel model)
        {
            return Enumerable.Range(0, model.RowCount).Select(row => new string(Enumerable.Range(0, model.ColCount)
                .Select(col => Colors.First(c => c.Value == model.Stones[row, col].Color).Key).ToArray())).ToArray();
        }
    }
}
