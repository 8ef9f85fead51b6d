/*
 * Prepares a battle scene before play begins. A concrete subclass supplies the player factory, the
 * card factory and the start-of-battle behaviour. This base builds the stone board, creates both
 * players' champions and field units on staggered timers, and then reports every unit through
 * BattlePreparationEnd. InitializeStoneBoard has to run before Proceed, because StartPrepareBattle
 * reads the board controller and touch input controller that it stores. Proceed sends the loading
 * statistic, creates players and cards, schedules champions and units with coroutines on
 * BattleGame, and after GetAnimationDelay seconds calls StartBattle, which raises the event and
 * then hands over to the subclass's OnStartBattle.
 */
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.BattleLog;
using Minonix.Client.Battle.BattleLog.Events.Views;
using Minonix.Client.Battle.Emotions;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Battle.Players.Factory.Cards;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Battle.StoneBoard.SetEditor;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Pooling;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.Game.Preparators
{
    public abstract class BattlePreparator
    {
        /// <summary>
        /// Raised by EndPreparationBattle with an eight-slot array: both champions first, then the
        /// left side's units, then the right side's units.
        /// </summary>
        public event Action<IUnitController[]> BattlePreparationEnd;

        protected readonly BattleGame BattleGame;
        /// <summary>
        /// The three emotion fields stay null until CreateEmotionMenu runs; InitEmotion and the
        /// subclasses' emotion AI controllers need them set first.
        /// </summary>
        protected IEmotionModel _emotionModel;
        protected IEmotionView _emotionView;
        protected IEmotionController _emotionController;

        protected readonly float LeftChampion;

        /// <summary>
        /// Resolved in the constructor; subclasses pass it to their card factories and use it for
        /// their loading statistics.
        /// </summary>
        protected Statistics.Signals.SendStatisticEventSignal _sendStatisticEventSignal;

        /// <summary>
        /// App and the statistics signal are resolved here from the GUI context, so derived
        /// constructors, which run after this one, can already read App.BattleSettings.
        /// </summary>
        public BattlePreparator(BattleGame battleGame, BattleGameModel model)
        {
            BattleGame = battleGame;
            BattleGameModel = model;

            var crossContextInjectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _sendStatisticEventSignal = crossContextInjectionBinder.GetInstance<Statistics.Signals.SendStatisticEventSignal>();
            App = crossContextInjectionBinder.GetInstance<IApp>();
        }

        protected IApp App { get; private set; }
        protected BattleGameModel BattleGameModel { get; private set; }

        /// <summary>
        /// Delays in seconds, all counted from the same moment in StartPrepareBattle. The left
        /// champion enters at 2 s and its units at 2.5 s; the right champion enters at 3 s and its
        /// units at 3.5 s. StartBattle runs at 4 s, after every unit has been placed.
        /// </summary>
        private const float LeftCreateChampionDelay = 2f;
        private const float RightCreateChampionDelay = 3f;
        private const float CreateUnitDelay = 0.5f;
        private const float AnimationDelay = 4f;

        private IInputController _stoneBoardManualInputController;
        private IStoneBoardController _stoneBoardController;

        private IPlayerFactory _playerFactory;
        private ICardsFactory _cardsFactory;

        /// <summary>
        /// Entry point for a prepared scene; InitializeStoneBoard must have been called first,
        /// otherwise StartPrepareBattle dereferences null board fields.
        /// </summary>
        public virtual void Proceed()
        {
            SendStatisticsLoadingDone();
            StartPrepareBattle();
        }

        /// <summary>
        /// Resolves the board controller and model from the GUI injection binder and wires them to
        /// the scene's board view with a stone pool and explosion handler. It then fills the model
        /// with either a tutorial layout or the app's stored set, and finally hands the controller
        /// and a new touch input controller to the optional callback.
        /// </summary>
        public void InitializeStoneBoard(Action<IStoneBoardController, IInputController> complete)
        {
            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _stoneBoardController = injectionBinder.GetInstance<IStoneBoardController>();
            var stoneBoardModel = injectionBinder.GetInstance<IStoneBoardModel>();
            _stoneBoardController.Initialize(BattleGame.View.StoneBoardView, stoneBoardModel);

            var stonesDemolitionist = injectionBinder.GetInstance<IStonesDemolitionist>();

            var explosionData = HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/Battle/StoneBoard/StoneExplosion.prefab");
            var stonePrefab = HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/Battle/StoneBoard/Stone.prefab");
            // Pool capacity matches the board cell count, for example 8 rows by 8 columns gives 64
            // stones; the last callback also restores the prefab's scale, so a stone does not keep
            // a size changed during play.
            var stonePool = new ObjectPool(
                stonePrefab,
                stoneBoardModel.RowCount*stoneBoardModel.ColCount,
                go => { go.SetActive(false); },
                go => { go.SetActive(true); },
                go =>
                {
                    go.SetActive(false);
                    go.transform.localScale = stonePrefab.transform.localScale;
                });

            stonesDemolitionist.Initialize(explosionData.GetComponent<IStoneExplosionEffect>(),
                stoneBoardModel.RowCount*stoneBoardModel.ColCount,
                stonePool);

            BattleGame.View.StoneBoardView.Initialize(_stoneBoardController, stonePool, stonesDemolitionist);

            IStoneModel[,] stoneBoardSet;
            // Online players who have not finished the base tutorial get a fixed layout from a
            // JSON text asset: FieldConfig1 before the StartFirstMission tutorial is complete,
            // FieldConfig2 after it.
            if (!App.UserInfo.BaseTutorialCompleted && App.Mode == AppMode.Online)
            {
                var filename = !App.UserInfo.IsTutorialComplete(Assets.Scripts.Tutorials.TutorialGroup.StartFirstMission) ? "FieldConfig1": "FieldConfig2";
                var fieldConfigAsset = Resources.Load<TextAsset>(filename);

                var fieldConfig = JsonConvert.DeserializeObject<StoneBoardSet>(fieldConfigAsset.text);
                // The text asset is unloaded right after deserializing, since only the parsed
                // StoneBoardSet is used afterwards.
                Resources.UnloadAsset(fieldConfigAsset);
                stoneBoardSet = fieldConfig.Parse();
            }
            else
            {
                stoneBoardSet = App.StoneBoardSet;
            }

            // The model is initialised before it is filled with the chosen grid.
            stoneBoardModel.Init(null);
            stoneBoardModel.Fill(stoneBoardSet);

            _stoneBoardManualInputController = new TouchInputController();
            _stoneBoardManualInputController.Initialize(BattleGame.View.StoneBoardView, _stoneBoardController);
            if (complete != null)
            {
                complete(_stoneBoardController, _stoneBoardManualInputController);
            }
        }

        /// <summary>
        /// Board view and touch input are disabled so the player cannot move stones during the
        /// intro. The player factory must exist before the controller dictionary is built, and the
        /// cards factory before InitPlayers, since InitPlayer draws cards from it.
        /// </summary>
        protected virtual void StartPrepareBattle()
        {
            _stoneBoardController.View.IsEnabled = false;
            _stoneBoardManualInputController.Enabled = false;

            _playerFactory = CreatePlayerFactory();
            BattleGameModel.PlayerControllers = new System.Collections.Generic.Dictionary<BattleFieldSide, Players.IPlayerController>
            {
                { BattleFieldSide.Left, _playerFactory.GetPlayerController(_stoneBoardManualInputController, _stoneBoardController, BattleGame.View.LeftPlayerContainer) },
                { BattleFieldSide.Right, _playerFactory.GetOpponentPlayerController(BattleGame.View.RightPlayerContainer) },
            };

            _cardsFactory = CreateCardsFactory();

            InitPlayers();

            OnSceneReady();

            // Timed from this call, so the battle begins GetAnimationDelay seconds after the
            // champion and unit coroutines were started.
            BattleGame.StartCoroutine(CallActionWithDelay(GetAnimationDelay(), StartBattle));
        }

        protected abstract IPlayerFactory CreatePlayerFactory();
        protected abstract ICardsFactory CreateCardsFactory();
        protected abstract void SendStatisticsLoadingDone();

        protected virtual void OnSceneReady()
        {
            App.AllowSceneActivation = true;
        }

        /// <summary>
        /// Left is initialised before right; PvpBattlePreparator overrides this to put the starting
        /// side first.
        /// </summary>
        protected virtual void InitPlayers()
        {
            InitPlayer(BattleFieldSide.Left, BattleGameModel.LeftPlayer);
            InitPlayer(BattleFieldSide.Right, BattleGameModel.RightPlayer);
        }

        protected virtual float GetAnimationDelay()
        {
            return AnimationDelay;
        }

        protected void StartBattle()
        {
            EndPreparationBattle();
            OnStartBattle();
        }

        /// <summary>
        /// Array layout: index 0 is the left champion, 1 the right champion, 2 to 4 the left units
        /// and 5 to 7 the right units. This fits only when each side's Units array holds at most
        /// three entries, because CopyTo throws when the destination is too short.
        /// </summary>
        protected void EndPreparationBattle()
        {
            IUnitController[] allUnits = new IUnitController[8];
            allUnits[0] = BattleGame.BattleField.GetSideModel(BattleFieldSide.Left).Champion;
            allUnits[1] = BattleGame.BattleField.GetSideModel(BattleFieldSide.Right).Champion;

            IUnitController[] leftUnits = BattleGame.BattleField.GetSideModel(BattleFieldSide.Left).Units;
            IUnitController[] rightUnits = BattleGame.BattleField.GetSideModel(BattleFieldSide.Right).Units;

            leftUnits.CopyTo(allUnits, 2);
            rightUnits.CopyTo(allUnits, 5);

            // Mana pools are hidden once preparation finishes.
            BattleGame.View.SetManaPoolsVisibility(false);

            if (BattlePreparationEnd != null)
                BattlePreparationEnd(allUnits);
        }

        /// <summary>
        /// Cards are fetched and logged per side. The champion is created at once, and the field
        /// units follow in a coroutine after the side's unit delay.
        /// </summary>
        protected virtual void InitPlayer(BattleFieldSide battleFieldSide, IPlayerController playerController)
        {
            var playerCards = _cardsFactory.GetCards(battleFieldSide);
            LogPlayerCards(battleFieldSide, playerCards);

            CreateChampion(battleFieldSide, playerController, playerCards);
            BattleGame.StartCoroutine(CreateFieldUnit(GetUnitCreationDelay(battleFieldSide), playerCards, playerController));
        }

        /// <summary>
        /// Writes one Game log line per side, listing deck, hand and field cards as name = id
        /// pairs.
        /// </summary>
        private void LogPlayerCards(BattleFieldSide battleFieldSide, PlayerCards playerCards)
        {
            StringBuilder log = new StringBuilder();
            log.Append("Player Side = ");
            log.Append(battleFieldSide);
            log.Append("   Deck: ");
            AddToLog(log, playerCards.DeckSpells);
            AddToLog(log, playerCards.DeckUnits);
            log.Append(" ;   Hand: ");
            AddToLog(log, playerCards.HandSpells);
            AddToLog(log, playerCards.HandUnits);
            log.Append(" ;   Field: ");
            AddToLog(log, playerCards.FieldUnits);

            LogService.Log(this, LogType.Game, log.ToString());
        }

        /// <summary>
        /// Null arrays and null entries are skipped; a separator follows every non-null entry
        /// except one in the last position.
        /// </summary>
        private void AddToLog(StringBuilder stringBuilder, GameSpell[] spells)
        {
            if (spells != null)
            {
                for (int i = 0; i < spells.Length; i++)
                {
                    if (spells[i] != null)
                    {
                        stringBuilder.Append(spells[i].Name);
                        stringBuilder.Append(" = ");
                        stringBuilder.Append(spells[i].Id);

                        if (i < spells.Length - 1)
                        {
                            stringBuilder.Append(" ,");
                        }
                    }
                }
            }
        }

        private void AddToLog(StringBuilder stringBuilder, GameUnit[] units)
        {
            if (units != null)
            {
                for (int i = 0; i < units.Length; i++)
                {
                    if (units[i] != null)
                    {
                        stringBuilder.Append(units[i].Name);
                        stringBuilder.Append(" = ");
                        stringBuilder.Append(units[i].Id);

                        if (i < units.Length - 1)
                        {
                            stringBuilder.Append(" ,");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The controller is initialised with whether it is the left side. The field then builds
        /// its champion from it, and the champion's entry animation starts with the side's delay (2
        /// s left, 3 s right).
        /// </summary>
        protected virtual void CreateChampion(BattleFieldSide battleFieldSide, IPlayerController playerController, PlayerCards playerCards)
        {
            playerController.Init(battleFieldSide == BattleFieldSide.Left, playerCards);
            BattleGame.BattleField.CreateChampion(playerController);

            IUnitController champion = BattleGame.BattleField.GetSideModel(battleFieldSide).Champion;
            champion.View.OnStartBattle(GetChampionCreationDelay(battleFieldSide));
        }

        protected virtual float GetChampionCreationDelay(BattleFieldSide side)
        {
            if (side == BattleFieldSide.Left)
            {
                return LeftCreateChampionDelay;
            }

            return RightCreateChampionDelay;
        }

        /// <summary>
        /// For example, left gives 2 + 0.5 = 2.5 s and right gives 3 + 0.5 = 3.5 s.
        /// </summary>
        protected virtual float GetUnitCreationDelay(BattleFieldSide side)
        {
            float delay = RightCreateChampionDelay;
            if (side == BattleFieldSide.Left)
            {
                delay = LeftCreateChampionDelay;
            }

            return delay + CreateUnitDelay;
        }

        /// <summary>
        /// In PvP and PvP-against-AI battles only the left side's coroutine starts the short
        /// turn-indicator animation, so it plays once on both champions. Field units are then
        /// placed at the slot equal to their array index, and empty slots are skipped.
        /// </summary>
        protected virtual IEnumerator CreateFieldUnit(float delay, PlayerCards playerCards, IPlayerController playerController)
        {
            yield return new WaitForSeconds(delay);

            if (App.BattleSettings.BattleType == Domain.BattleType.Pvp || App.BattleSettings.BattleType == Domain.BattleType.PvpAi)
            {
                if (playerController.BattleFieldSide == BattleFieldSide.Left)
                {
                    BattleGame.BattleField.GetSideModel(BattleFieldSide.Left).Champion.View.TurnIdentifier.StartShortAnimation();
                    BattleGame.BattleField.GetSideModel(BattleFieldSide.Right).Champion.View.TurnIdentifier.StartShortAnimation();
                }
            }

            for (int i = 0; i < playerCards.FieldUnits.Length; i++)
            {
                if (playerCards.FieldUnits[i] != null)
                {
                    BattleGame.BattleField.CreateUnit(playerCards.FieldUnits[i], playerController, i);
                }
            }
        }

        /// <summary>
        /// Waits the given seconds on the coroutine runner, then calls the action once.
        /// </summary>
        protected IEnumerator CallActionWithDelay(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Loads and instantiates the emotion view, creates a fresh model, and binds the player's
        /// emotion controller to the left side. Subclasses call this from their constructors so the
        /// fields are set before InitEmotion.
        /// </summary>
        protected void CreateEmotionMenu()
        {
            EmotionView prefab = HeroesAssetManager.Instance.GetAsset<EmotionView>("DefaultResources/Prefabs/Emotion/EmotionView.prefab");
            if (prefab == null)
            {
                LogService.Error(this, LogType.None, "asset not found: {0}", new object[] { "EmotionView" });
            }
            _emotionView = HeroesAssetManager.Instantiate(prefab);
            _emotionModel = new EmotionModel();

            _emotionController = new PlayerEmotionController(_emotionModel, _emotionView, BattleFieldSide.Left);
        }

        protected abstract void OnStartBattle();

        /// <summary>
        /// Must run after CreateEmotionMenu, since it uses _emotionController.
        /// </summary>
        protected void InitEmotion()
        {
            _emotionController.Init(BattleGame.BattleField);
        }

        /// <summary>
        /// Builds a scene object carrying the battle log event system and initialises it with the
        /// game and model; a LogManager with an event view factory is then layered on top of it.
        /// </summary>
        protected void CreateBattleLog()
        {
            GameObject battleLogEventObject = new GameObject("BattleLogEventSystem");
            EventSystem battleLogEventSystem = battleLogEventObject.AddComponent<EventSystem>();
            battleLogEventSystem.Init(BattleGame, BattleGameModel);

            LogManager logManager = new LogManager(battleLogEventSystem, new EventViewFactory());
        }
    }
}
