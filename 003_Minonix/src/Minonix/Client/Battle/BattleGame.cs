/*
 * Runs a single battle scene and moves it through its turn states, connecting the stone board,
 * battle field, cards, effects and skills. Awake fetches services and the battle preparator, and
 * Start builds the effect and card managers, loads the background and lets the preparator
 * continue. The preparator's end event then creates the skill resolver and marks the game as
 * initialised. Turns pass through ChangeState: ActorChanged gives control to a side, and a
 * completed swap-and-match moves to Battle. After unit processing the turn passes to the opponent,
 * or in PvP the game waits for the server. Unit deaths, resolved cards and turn changes check for
 * the end of the game, which ends through the PvP server call or the mission proxy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Game;
using Minonix.Client.Battle.Game.Preparators;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.Skills;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.PausePopup;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.ToastNotifications;
using Minonix.Client.Network;
using Minonix.Client.Sounds;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Scripts.Core.Services;
using UnityEngine;
using Object = UnityEngine.Object;
using LogType = Minonix.Core.Logger.LogType;
using Motor.Model.Effect;
using Motor.Protocol.Messages;
using strange.extensions.injector.api;
using Motor.Shared.Enums;
using Scripts.Factory;

namespace Minonix.Client.Battle
{
    using Motor.Protocol.Messages;
    using Motor.Shared;
    using Motor.Shared.Enums;

    [AddComponentMenu("Minonix/Battle/Battle Game")]
    public class BattleGame : MonoBehaviour
    {
        /// <summary>
        /// Raised once from SetBattleResult with the won flag; the PvP finish path does not raise
        /// it.
        /// </summary>
        public event Action<bool> OnBattleEnd;
        /// <summary>
        /// Raised on a turn change with true when the left side just finished a turn without a
        /// successful swap.
        /// </summary>
        public event Action<bool> OnTurnSkipped;
        /// <summary>
        /// Raised on each turn change after the first with the finished side (true for left) and
        /// the current value of _round.
        /// </summary>
        public event Action<bool, int> OnTurnCompelte;
        public event Action OnGameStart;
        /// <summary>
        /// Raised by OnStateChanged and by the PvP swap-start handler with the new state.
        /// </summary>
        public event Action<BattleState> StateChanged;

        #region injects
        /// <summary>
        /// Filled in Init from the GUI injection binder, not by attribute injection.
        /// </summary>
        public IApp App { get; set; }
        public ISettings Settings { get; set; }
        public IViewManager ViewManager { get; set; }
        public IMissionProxy MissionProxy { get; set; }
        #endregion

        /// <summary>
        /// Card manager. Handle card's activity.
        /// </summary>
        public CardManager CardManager { get; private set; }

        /// <summary>
        /// Logger save game logs.
        /// </summary>
        private BattleLogSaver _logSaver;

        /// <summary>
        /// StoneBoard controller.
        /// </summary>
        public IStoneBoardController StoneBoardController { get; private set; }

        /// <summary>
        /// Current player.
        /// </summary>
        public IPlayerController CurrentPlayer { get { return _model.CurrentPlayer; } }

        /// <summary>
        /// Battle game singleton.
        /// </summary>
        public static BattleGame Instance { get; private set; }

        /// <summary>
        /// Current battle field
        /// </summary>
        public BattleField BattleField { get { return _battleField; } }

        /// <summary>
        /// Assigned in the scene; most battle logic goes through it, and its unit-processing event
        /// drives the turn flow.
        /// </summary>
        [SerializeField]
        private BattleField _battleField = null;

        /// <summary>
        /// True when the battle starts from left side.
        /// </summary>
        public bool IsLeftSide { get; private set; }

        /// <summary>
        /// Current state of the battle.
        /// </summary>
        public BattleState State
        {
            get { return _state; }
        }

        /// <summary>
        /// Check battle is initialized.
        /// </summary>
        public bool IsInited { get; private set; }

        /// <summary>
        /// Send statistic event signal.
        /// </summary>
        private SendStatisticEventSignal _sendStatisticEventSignal;

        /// <summary>
        /// Skill resolver.
        /// </summary>
        public SkillResolver SkillResolver { get; private set; }

        /// <summary>
        /// BattlePreparator
        /// </summary>
        public BattlePreparator BattlePreparator { get; private set; }

        /// <summary>
        /// Check battle is finished.
        /// </summary>
        public bool BattleEnd
        {
            get { return _battleEnd; }
        }

        /// <summary>
        /// Holds the player controllers, the current player and the win/lose popup delay shared
        /// with the view.
        /// </summary>
        private BattleGameModel _model;
        private IBattleGameView _view;
        private IEffectManager _effectManager;
        private BattleState _state;
        private bool _battleEnd;
        /// <summary>
        /// Counts side changes: it goes up each time ActorChanged hands control to a different
        /// side. The opening turn makes it 1, so turn-complete events start at 2 and card draws
        /// start at 3.
        /// </summary>
        private int _round;
        /// <summary>
        /// Set by a successful swap and cleared on each turn change, so ChangeState can tell
        /// whether the turn that just ended was skipped.
        /// </summary>
        private bool _swapped;

        private PauseWindow _pauseWindow;
        /// <summary>
        /// Makes SetBattleResult run its finish logic only once, even if several deaths end the
        /// game.
        /// </summary>
        private bool _isQuitting;

        /// <summary>
        /// While set, ChangeState disables the current player's cards after each turn change, and
        /// the PvP swap and timer handlers do not end the turn.
        /// </summary>
        private bool _restoreFreeze;

        /// <summary>
        /// Reconnect mode.
        /// </summary>
        public bool Reconnect
        {
            get { return _reconnect; }
            // Reconnect replays the battle quickly: board animations are skipped, the battle field
            // is told, and logging is turned off until the flag is cleared.
            set
            {
                _reconnect = value;
                View.StoneBoardView.IgnoreAnimation = _reconnect;
                BattleField.Reconnect = _reconnect;
                LogService.Enable = !value;
            }
        }

        public bool RestoreFreeze
        {
            get { return _restoreFreeze; }
            // Only a real change does anything. Clearing the flag while the left side is the
            // current player gives that player back its cards and stone board, which the freeze
            // had kept disabled.
            set
            {
                if (_restoreFreeze != value)
                {
                    _restoreFreeze = value;
                    if (!_restoreFreeze && _model.CurrentPlayer != null && _model.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left)
                    {
                        _model.CurrentPlayer.EnableCards();
                        _model.CurrentPlayer.ActiveStoneBoard(true);
                    }
                }
            }
        }

        private bool _reconnect;
        private IEffectAnimationManager _effectAnimationManager;

        /// <summary>
        /// Stoneboard manual input controller.
        /// </summary>
        public IInputController StoneBoardManualInputController { get; private set; }

        /// <summary>
        /// Battle game view.
        /// </summary>
        public IBattleGameView View { get { return _view; } }

        /// <summary>
        /// Used for the tutorial PvP battle. It only acts when the battle settings are PvP
        /// settings: it sets the default turn time and hands the first turn to the left side.
        /// </summary>
        public void StartTutorialPvpBattle()
        {
            PvpBattleSettings settings = App.BattleSettings as PvpBattleSettings;
            if (settings != null)
            {
                View.Timer.SetTime(settings.DefaultTimer);
                ChangeState(BattleState.ActorChanged, BattleFieldSide.Left);
            }
        }

        /// <summary>
        /// Subscribed to the view's pause event. A true flag deactivates the current player's
        /// board; false reactivates it and resets Time.timeScale to 1.
        /// </summary>
        public void OnPause(bool flag = false)
        {
            if (_model.CurrentPlayer != null)
            {
                _model.CurrentPlayer.ActiveStoneBoard(!flag);
            }

            if (!flag)
            {
                Time.timeScale = 1;
            }
        }

        public void ResolveCard(BaseCard card)
        {
            CardManager.ResolveCard(card);
        }

        public void ShowUnitPopup(UnitController unit)
        {
            // No popup before the base tutorial is complete, or in a bot PvP battle before the PvP
            // tutorial is complete.
            if (!App.UserInfo.BaseTutorialCompleted || (App.BattleSettings.BattleType == BattleType.PvpAi && !App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial)))
            {
                return;
            }

            // Also blocked while the field is choosing a target cell or a unit is highlighted, so
            // the popup cannot interrupt a card's targeting.
            if (BattleField.IsCellSelectionMode || BattleField.IsHighlightedUnitExists())
            {
                return;
            }

            IUnitModel unitModel = unit.Model;
            AbstractView popup = null;

            // Champions and guardians have different popups. In both cases the unit's z is set to
            // -30 and its click listener is removed, and the popup's hide/close callback restores
            // the saved z and listener.
            if (unitModel.GameChampion != null)
            {
                float zPosition = unit.Transform.localPosition.z;
                unit.Transform.localPosition = new Vector3(unit.Transform.localPosition.x, unit.Transform.localPosition.y, -30f);
                unit.RemoveClickListener();

                ViewManager.AddView("ChampionBattleCardDetailsPopup", new ChampionCardDetailsVO
                {
                    UnitModel = unitModel,
                    CardLeft = unit.Player.Deck.Count,
                    UnitEffects = _effectManager.GetUnitEffects(unit),
                    TotalDeckSize = App.UserInfo.UserChampions.TotalDeckSize,
                    Round = _round / 2,
                    OnHideAction = () =>
                    {
                        unit.Transform.localPosition = new Vector3(unit.Transform.localPosition.x, unit.Transform.localPosition.y, zPosition);
                        unit.AddClickListener();
                    }
                });
                popup = ViewManager.GetView("ChampionBattleCardDetailsPopup");
            }

            else if (unitModel.GameUnit != null)
            {
                float zPosition = unit.Transform.localPosition.z;
                unit.Transform.localPosition = new Vector3(unit.Transform.localPosition.x, unit.Transform.localPosition.y, -30f);
                unit.RemoveClickListener();

                ViewManager.AddView("GuardianBattleCardDetailsPopup", new Minonix.Client.Gui.Views.New.GuardianDetails.Domain.GuardianDetailsData
                {
                    UnitModel = unitModel,
                    UnitEffects = _effectManager.GetUnitEffects(unit),
                    OnCloseAction = () =>
                    {
                        // The guardian may have died while the popup was open, so its position and
                        // click listener are restored only if it still exists and has HP left.
                        if (unit != null && unit.Model.CurrentHp > 0)
                        {
                            unit.Transform.localPosition = new Vector3(unit.Transform.localPosition.x, unit.Transform.localPosition.y, zPosition);
                            unit.AddClickListener();
                        }
                    }
                });
                popup = ViewManager.GetView("GuardianBattleCardDetailsPopup");
            }

            // If a popup opened, the board is locked until the popup closes. Only a left-side
            // current player gets it back, so the opponent's turn stays locked.
            if (popup != null)
            {
                if (CurrentPlayer != null)
                {
                    _model.CurrentPlayer.ActiveStoneBoard(false);
                }

                // The handler is declared as null first so the lambda can refer to itself and
                // unsubscribe after its first call.
                Action<AbstractView> closeViewHandler = null;
                closeViewHandler = abstractView =>
                {
                    if (CurrentPlayer != null && _model.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left)
                    {
                        _model.CurrentPlayer.ActiveStoneBoard(true);
                    }
                    popup.OnCloseView -= closeViewHandler;
                };

                popup.OnCloseView += closeViewHandler;
            }
        }

        public void SwapStones(GridPosition src, GridPosition dest)
        {
            StoneBoardController.SwapStones(src, dest);
        }

        public void SelectStone(GridPosition pos)
        {
            StoneBoardController.SelectStone(pos);
        }

        /// <summary>
        /// Central turn state machine. ActorChanged and Battle change the current player and run
        /// the turn logic; any other state is only recorded and broadcast. Once the battle has
        /// ended every call is ignored. An ActorChanged for the side that already has the turn is
        /// also ignored, so repeated server or timer calls cannot start a turn twice.
        /// </summary>
        public void ChangeState(BattleState state, BattleFieldSide battleFieldSide)
        {
            if (_battleEnd)
            {
                return;
            }

            if (state == BattleState.ActorChanged || state == BattleState.Battle)
            {
                bool isLeftSide = BattleFieldSide.Left == battleFieldSide;
                bool isCurrentPlayer = _model.CurrentPlayer != null && _model.CurrentPlayer.BattleFieldSide == battleFieldSide;

                if (_battleEnd || (isCurrentPlayer && state == BattleState.ActorChanged))
                {
                    return;
                }

                // _round goes up only on a real side change; the first call, with no current
                // player, counts as one.
                if (state == BattleState.ActorChanged)
                {
                    if (_model.CurrentPlayer == null || _model.CurrentPlayer.BattleFieldSide != battleFieldSide)
                    {
                        _round++;
                    }
                }

                // Turn events describe the side that just finished, which is the opposite of the
                // incoming side, hence the negation. Example: control passes to Right with _round
                // at 2, so the left side's turn is reported with OnTurnCompelte(true, 2).
                if (state == BattleState.ActorChanged && _round > 1)
                {
                    LogService.Log(this, LogType.Game, "Turn completed by {0} side", !isLeftSide ? "left" : "right");

                    if (!_swapped)
                    {
                        if (OnTurnSkipped != null)
                        {
                            OnTurnSkipped(!isLeftSide);
                        }
                    }
                    _swapped = false;

                    if (OnTurnCompelte != null)
                    {
                        OnTurnCompelte(!isLeftSide, _round);
                    }
                }

                // End-of-game check before switching players, so a battle decided by the last turn
                // does not start another turn.
                CheckForGameEnd();
                if (_battleEnd)
                {
                    return;
                }

                IsLeftSide = isLeftSide;
                _model.CurrentPlayer = _model.PlayerControllers[battleFieldSide];
                var opponent = _model.PlayerControllers[battleFieldSide.GetOpponentSide()];

                switch (state)
                {
                    case BattleState.ActorChanged:
                        // The outgoing player ends its turn before both sides of the field process
                        // their new turn.
                        opponent.EndTurn();

                        BattleField.DiscardSelection();
                        _battleField.ProcessNewTurn(BattleFieldSide.Left);
                        _battleField.ProcessNewTurn(BattleFieldSide.Right);

                        // From _round 3 on the incoming player draws a card; each side's opening
                        // turn (rounds 1 and 2) draws nothing.
                        if (_round > 2)
                        {
                            _model.CurrentPlayer.DrawCard(true);
                        }

                        _model.CurrentPlayer.PerformTurn();
                        if (RestoreFreeze)
                        {
                            CurrentPlayer.DisableCards();
                        }
                        _view.ShowActorChanged(isLeftSide);

                        LogService.Log(this, LogType.Game, "Round {0} started ", _round);
                        OnStateChanged(state);
                        // While reconnecting, the 1.5 second pause is skipped and the game goes
                        // straight to Wait.
                        if (Reconnect)
                        {
                            ChangeState(BattleState.Wait, _model.CurrentPlayer.BattleFieldSide);
                        }
                        else
                        {
                            StartCoroutine(WaitAfterActorChanged());
                        }
                        break;
                    // Battle follows a completed stone turn: the board is locked, cards slide down
                    // and the current side's units act. Their completion event then ends the turn
                    // through BattleFieldOnProcessUnitsCompleted.
                    case BattleState.Battle:
                        OnStateChanged(state);
                        _model.CurrentPlayer.ActiveStoneBoard(false);
                        _model.CurrentPlayer.SlideDownCards();
                        _battleField.ProcessUnits(IsLeftSide);
                        break;
                }
            }


            else
            {
                OnStateChanged(state);
            }
        }

        #region methods
        /// <summary>
        /// Called from Awake before anything else, because the preparator and timer setup in Awake
        /// read App and the view.
        /// </summary>
        private void Init()
        {
            IsInited = false;

            var injectionBinder = GuiBootstrap.Instance.GuiContext.injectionBinder;
            _sendStatisticEventSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
            App = injectionBinder.GetInstance<IApp>();
            Settings = injectionBinder.GetInstance<ISettings>();
            ViewManager = injectionBinder.GetInstance<IViewManager>();
            MissionProxy = injectionBinder.GetInstance<IMissionProxy>();

            _model = new BattleGameModel();
            _view = GetComponent<BattleGameView>();
            _view.OnPause += OnPause;
            _view.Init(_model);
        }

        private void Dispose()
        {
            _view.OnPause -= OnPause;
        }
        #endregion

        private void OnApplicationPause(bool pause)
        {
            if (_model.PlayerControllers == null)
            {
                return;
            }

            foreach (var p in _model.PlayerControllers)
            {
                if (p.Value != null)
                {
                    p.Value.ApplicationPause(pause);
                }
            }
        }

        private void Awake()
        {
            Init();

            // Only one BattleGame per scene. A duplicate destroys just this component, after Init
            // has already run, and stops before it creates a preparator.
            var instances = FindObjectsOfType<BattleGame>();
            if (instances.Length <= 1)
            {
                Instance = this;
            }

            else
            {
                Destroy(this);
                LogService.Warning(this, LogType.Game, "Battle Game is already exists in this scene!");
                return;
            }

            BattlePreparatorFactory battlePreparatorFactory = new BattlePreparatorFactory(this, _model);
            BattlePreparator = battlePreparatorFactory.CreateBattlePreparator(App.BattleSettings);

            // Timer handlers are attached only when the battle uses a timer, and OnDestroy
            // detaches them under the same condition.
            if (App.BattleSettings.IsTimerEnabled)
            {
                View.Timer.OnTimerCompleteStarted += OnTimerCompleteStarted;
                View.Timer.OnTimerComplete += OnTimerComplete;
            }

            BattlePreparator.BattlePreparationEnd += BattlePreparationEnd;
            // The stone board is built through a callback; StoneBoardController and the manual
            // input controller stay null until it runs.
            BattlePreparator.InitializeStoneBoard(OnStoneBoardInitialized);
        }

        /// <summary>
        /// Receives the controllers built by the preparator and subscribes to swap start and swap
        /// result.
        /// </summary>
        private void OnStoneBoardInitialized(IStoneBoardController stoneBoardController, IInputController inputController)
        {
            StoneBoardController = stoneBoardController;
            StoneBoardController.SwapStarted += StoneBoardControllerOnSwapStarted;
            StoneBoardController.Swapped += StoneBoardControllerOnSwapped;

            StoneBoardManualInputController = inputController;
        }

        /// <summary>
        /// Runs as a coroutine after Awake. The effect and card managers must exist before the
        /// preparator's Proceed at the end, because the preparation end handler passes
        /// _effectManager to the SkillResolver.
        /// </summary>
        private IEnumerator Start()
        {
            _effectAnimationManager = new EffectAnimationManager(BattleField);
            _effectManager = new EffectManager(this, BattleField.TargetManager, BattleField, _effectAnimationManager);
            CardManager = new CardManager(BattleField, _effectManager, App.BattleSettings);
            CardManager.CardResolvedEvent += OnCardResolved;
            CardManager.NotificationEvent += OnToastNotification;
            BattleField.TargetManager.NotificationEvent += OnToastNotification;

            // Any earlier resolver is disposed so only the one created at preparation end stays
            // subscribed.
            if (SkillResolver != null)
            {
                SkillResolver.Dispose();
                SkillResolver = null;
            }

            View.StoneBoardView.Matching += StoneBoardViewOnMatching;
            View.StoneBoardView.TurnCompleted += SphereFieldOnTurnCompleted;
            _battleField.ProcessUnitsCompleted += BattleFieldOnProcessUnitsCompleted;
            // UnitController.Dying is accessed through the type, so it is a static event;
            // OnDestroy must remove this handler or the static event would keep calling this
            // object.
            UnitController.Dying += UnitDyingHandler;

            yield return null;

            BattleFactory battleFactory = new BattleFactory(this);
            GameObject background = null;
            // Waits for the factory's background load. A missing background is logged and the
            // battle goes on without it.
            yield return battleFactory.GetBackground((go) => { background = go; });
            battleFactory.Dispose();

            yield return null;
            if (background != null)
            {
                // Placed at z 40.
                Common.HeroesAssetManager.Instantiate(background).transform.position = new Vector3(0, 0, 40);
            }
            else
            {
                LogService.Error(this, LogType.Game, "Can't find background {0}", App.BattleSettings.BattleBackground);
            }

            BattlePreparator.Proceed();
        }

        /// <summary>
        /// Raised by the preparator once the units are placed. It starts skill resolution, sets
        /// IsInited (which turns on the not-your-turn check in Update) and raises OnGameStart.
        /// </summary>
        private void BattlePreparationEnd(IUnitController[] units)
        {
            // The stone board editor appears only in debug builds or the web player, and not in
            // tutorial-mode mission tests.
            if (App.IsDebug || Application.isWebPlayer)
            {
                if (App.Mode != AppMode.MissionTest || !App.MissionTestResponse.IsTutorialMode)
                {
                    _view.InitializeStoneBoardEditor(StoneBoardController, StoneBoardManualInputController);
                }
            }

            SkillResolver = new SkillResolver(this.BattleField, _effectManager, units);
            SkillResolver.StartBattle();

            IsInited = true;

            if (OnGameStart != null)
            {
                OnGameStart();
            }
        }

        #region StoneBoardController event handlers
        /// <summary>
        /// Only in server PvP is a swap in progress reported as its own state. _state is set
        /// directly instead of through OnStateChanged.
        /// </summary>
        private void StoneBoardControllerOnSwapStarted()
        {
            if (App.BattleSettings.BattleType == BattleType.Pvp)
            {
                _state = BattleState.SwapStones;
                if (StateChanged != null)
                {
                    StateChanged(_state);
                }
            }
        }

        private void StoneBoardControllerOnSwapped(GridPosition pos1, GridPosition pos2, SwapResult result)
        {
            // A successful swap marks the turn as played. In PvP the local left player also tells
            // the server the turn is over, unless the battle ended or the game is frozen or
            // reconnecting. The success callback is empty because the turn change comes back as a
            // PvpActorChanged message.
            if (result == SwapResult.Swapped)
            {
                _model.CurrentPlayer.ManaPool.Show();
                _swapped = true;
                if (App.BattleSettings.BattleType == BattleType.Pvp && _model.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left && !_battleEnd && !RestoreFreeze && !Reconnect)
                {
                    NetworkManager.Instance.BattleManager.EndTurn(success =>
                    {
                    },
                    failed =>
                    {
                        LogService.Log(this, LogType.Game, "End turn failed {0}", failed.Reason);
                    });
                }
            }

            if (result == SwapResult.Swapped)
            {
                View.Timer.Hide();
            }
            else
            {
                ChangeState(BattleState.Wait, _model.CurrentPlayer.BattleFieldSide);
            }
        }
        #endregion

        #region Timer Event Handlers
        /// <summary>
        /// Raised when the countdown starts to finish: it clears the selection and locks the board
        /// and cards before the timeout fires.
        /// </summary>
        private void OnTimerCompleteStarted()
        {
            BattleField.DiscardSelection();
            _model.CurrentPlayer.ActiveStoneBoard(false);
            _model.CurrentPlayer.SlideDownCards();
        }

        /// <summary>
        /// In bot PvP and clan boss battles a timeout passes the turn to the opponent. In server
        /// PvP only the local left player's timeout forces control to the right side; the
        /// opponent's timeout is left to the server.
        /// </summary>
        private void OnTimerComplete()
        {
            if (App.BattleSettings.BattleType == BattleType.PvpAi || App.BattleSettings.BattleType == BattleType.ClanBoss)
            {
                ChangeState(BattleState.ActorChanged, _model.CurrentPlayer.BattleFieldSide.GetOpponentSide());
            }

            if (App.BattleSettings.BattleType == BattleType.Pvp)
            {
                if (_model.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left)
                {
                    if (!Reconnect && !RestoreFreeze)
                    {
                        ChangeState(BattleState.ActorChanged, BattleFieldSide.Right);
                    }
                }
            }
        }

        private void OnToastNotification(ToastNotificationType toastNotificationType)
        {
            View.Notify(toastNotificationType);
        }
        #endregion

        /// <summary>
        /// During the other side's turn, after initialisation and before the end, any click that
        /// does not hit a tk2dUIItem shows a not-your-turn toast. UI clicks such as pause still
        /// pass through.
        /// </summary>
        private void Update()
        {
            if (IsInited && !_battleEnd && !IsLeftSide)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.transform.GetComponent<tk2dUIItem>() != null)
                        {
                            return;
                        }
                    }
                    OnToastNotification(ToastNotificationType.NotYourTurn);
                }
            }
        }

        /// <summary>
        /// Undoes every subscription made in Awake, Start and OnStoneBoardInitialized, and disposes
        /// the managers, player controllers and input controller this object created.
        /// </summary>
        private void OnDestroy()
        {
            Dispose();
            if (App.BattleSettings.IsTimerEnabled)
            {
                View.Timer.OnTimerCompleteStarted -= OnTimerCompleteStarted;
                View.Timer.OnTimerComplete -= OnTimerComplete;
            }

            if (StoneBoardController != null)
            {
                StoneBoardController.SwapStarted -= StoneBoardControllerOnSwapStarted;
                StoneBoardController.Swapped -= StoneBoardControllerOnSwapped;
            }
            View.StoneBoardView.Matching -= StoneBoardViewOnMatching;
            View.StoneBoardView.TurnCompleted -= SphereFieldOnTurnCompleted;
            _battleField.ProcessUnitsCompleted -= BattleFieldOnProcessUnitsCompleted;
            CardManager.CardResolvedEvent -= OnCardResolved;
            CardManager.NotificationEvent -= OnToastNotification;
            CardManager.Dispose();

            if (_model.PlayerControllers != null)
            {
                foreach (var playerController in _model.PlayerControllers)
                {
                    playerController.Value.Dispose();
                } 
            }

            BattleField.TargetManager.NotificationEvent -= OnToastNotification;
            UnitController.Dying -= UnitDyingHandler;
            if (SkillResolver != null)
            {
                SkillResolver.Dispose();
            }

            OnGameStart = null;
            OnTurnCompelte = null;
            OnBattleEnd = null;
            _effectManager.Dispose();
            StoneBoardManualInputController.Dispose();
        }

        private void OnStateChanged(BattleState state)
        {
            _state = state;
            if (StateChanged != null)
            {
                StateChanged(_state);
            }
        }

        /// <summary>
        /// After a 1.5 second pause it moves to Wait, but only if nothing has changed the state in
        /// the meantime.
        /// </summary>
        private IEnumerator WaitAfterActorChanged()
        {
            yield return new WaitForSeconds(1.5f);
            if (_state == BattleState.ActorChanged)
            {
                Wait();
            }
        }

        /// <summary>
        /// Every unit death can end the game, either directly through a dead champion or because a
        /// side can no longer play.
        /// </summary>
        private void UnitDyingHandler(UnitController unit)
        {
            CheckForGameEnd();
            CheckPlayerCardsCount();
        }

        /// <summary>
        /// A side for which HasPlayerCardsToPlay returns true has its champion killed. The right
        /// side is checked first. Only the left side's loss shows the cards-over toast. The kill
        /// itself raises Dying again, which leads to the end-of-game check.
        /// </summary>
        private void CheckPlayerCardsCount()
        {
            if (!_battleEnd)
            {
                bool rightSideNoCards = HasPlayerCardsToPlay(BattleFieldSide.Right);
                bool leftSideNoCards = HasPlayerCardsToPlay(BattleFieldSide.Left);

                if (rightSideNoCards)
                {
                    _battleField.GetSideModel(BattleFieldSide.Right).Champion.Kill();
                }

                if (leftSideNoCards)
                {
                    _battleField.GetSideModel(BattleFieldSide.Left).Champion.Kill();
                    OnToastNotification(ToastNotificationType.CardIsOver);
                }
            }

        }

        /// <summary>
        /// A side has lost when its champion is missing or has no HP left; nothing happens until
        /// one side has lost. After that _battleEnd blocks every later turn change and input.
        /// </summary>
        private void CheckForGameEnd()
        {
            if (_battleEnd)
            {
                return;
            }

            IBattleFieldSideModel leftSideModel = _battleField.GetSideModel(BattleFieldSide.Left);
            IUnitController leftChampion = leftSideModel.Champion;

            bool rightLost = HasPlayerLost(BattleFieldSide.Right);
            bool leftLost = HasPlayerLost(BattleFieldSide.Left);

            if (!rightLost && !leftLost)
            {
                return;
            }

            _battleEnd = true;
            StoneBoardManualInputController.Enabled = false;
            SoundController.Instance.StopMusic(AudioStatics.BattleMusic);

            // If both sides lost, only an error is logged, and the outcome then follows rightLost.
            if (rightLost && leftLost)
            {
                LogService.Error(this, LogType.Game, "DRAW ?");
            }

            // PvP and bot PvP end through the server call with a 3.5 second popup delay; rightLost
            // becomes the left player's win flag.
            if (App.BattleSettings.BattleType == BattleType.Pvp || App.BattleSettings.BattleType == BattleType.PvpAi)
            {
                _model.WinLosePopupDelay = 3.5f;
                FinishPvpBattle(rightLost);
            }
            else
            {
                IBattleFieldSideModel rightSideModel = _battleField.GetSideModel(BattleFieldSide.Right);

                // For other battle types the popup delay reflects what is still playing out: 2.5
                // when the left champion died, 1.6 while any unit is attacking, 2 when any hand
                // card is resolved. Otherwise the model's existing delay stays. Clan boss battles
                // always use 3.5.
                if (leftChampion != null && leftChampion.Model.CurrentHp <= 0)
                {
                    _model.WinLosePopupDelay = 2.5f;
                }
                else if (Array.Exists(leftSideModel.Units, unit => unit != null && unit.View.IsAttacking) ||
                         Array.Exists(rightSideModel.Units, unit => unit != null && unit.View.IsAttacking))
                {
                    _model.WinLosePopupDelay = 1.6f;
                }
                else if (Array.Exists(leftSideModel.Player.HandCards, card => card != null && card.IsResolved) ||
                         Array.Exists(rightSideModel.Player.HandCards, card => card != null && card.IsResolved))
                {
                    _model.WinLosePopupDelay = 2f;
                }

                if (App.BattleSettings.BattleType == BattleType.ClanBoss)
                {
                    _model.WinLosePopupDelay = 3.5f;
                }

                SetBattleResult(rightLost, App.PlayerChampion, false);
            }
        }

        /// <summary>
        /// Returns true only when the side is out of ways to play. That means no living guardian on
        /// the field, no unresolved unit card in hand, no unit card in the deck, and no unresolved
        /// hand card or deck card that is a spell able to damage the enemy champion.
        /// </summary>
        private bool HasPlayerCardsToPlay(BattleFieldSide side)
        {
            IBattleFieldSideModel sideModel = _battleField.GetSideModel(side);

            bool hasGuardianOnField = !_battleField.IsAllGuardianDead(side);
            if (hasGuardianOnField)
            {
                return false;
            }

            IPlayerController player = sideModel.Player;

            bool isAnybodyInHandDeck = Array.Exists(player.HandCards, card => card != null && !card.IsResolved && card.GameCard.Type == GameCardType.Unit);
            if (isAnybodyInHandDeck)
            {
                return false;
            }

            bool isAnybodyInDeck = player.Deck.Exists(card => card.Type == GameCardType.Unit);
            if (isAnybodyInDeck)
            {
                return false;
            }

            // A spell qualifies if any of its target effects is Damage aimed at Enemy or All sides
            // and at Champion or All unit types; a heal or an ally-only damage effect does not
            // count.
            Predicate<GameCard> dmgEnemyChampSpellPredicate = card =>
            {
                if (card == null || card.Type != GameCardType.Spell)
                {
                    return false;
                }

                List<TargetEffect> effects = card.Spell.Effects.Where(effect => effect is TargetEffect).Cast<TargetEffect>().ToList();
                bool canDamageEnemyChampion = effects.Exists(effect => effect.Type == EffectType.Damage &&
                                                                       (effect.TargetSide == TargetSide.All || effect.TargetSide == TargetSide.Enemy) &&
                                                                       (effect.TargetType == UnitTargetType.Champion || effect.TargetType == UnitTargetType.All));
                return canDamageEnemyChampion;
            };

            bool isAnySpellAvaible = Array.Exists(player.HandCards, card => card != null && !card.IsResolved && dmgEnemyChampSpellPredicate(card.GameCard)) || player.Deck.Exists(dmgEnemyChampSpellPredicate);

            return !isAnySpellAvaible;
        }

        /// <summary>
        /// A missing champion counts as dead, as does HP of 0 or less.
        /// </summary>
        private bool HasPlayerLost(BattleFieldSide side)
        {
            IBattleFieldSideModel sideModel = _battleField.GetSideModel(side);

            IUnitController champion = sideModel.Champion;
            bool isChampionDead = champion == null || !(champion.Model.CurrentHp > 0);
            if (isChampionDead)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports the result to the server with the damage done to the right champion (MaxHp minus
        /// CurrentHp, for example 100 - 35 = 65) and the left player's kills. On success it updates
        /// the local profile and shows the result view.
        /// </summary>
        public void FinishPvpBattle(bool leftPlayerWon)
        {
            PvpFinishBattle.BattleResult battleResult = (leftPlayerWon ? PvpFinishBattle.BattleResult.Win : PvpFinishBattle.BattleResult.Loss);
            IUnitModel rightChampionModel = _battleField.GetSideModel(BattleFieldSide.Right).Champion.Model;
            NetworkManager.Instance.BattleManager.FinishBattle(battleResult, rightChampionModel.MaxHp - rightChampionModel.CurrentHp, _model.LeftPlayer.KilledEnemyUnits,
            delegate (PvpFinishBattleSuccess result)
            {
                // The rank change is worked out before PvpInfo is updated, or it would always be
                // 0. For example, a score of 1200 that becomes 1175 gives 25.
                int diff = Mathf.Abs(App.PvpInfo.Score - result.Pvp.Score);
                App.PvpInfo.Update(result.Pvp);
                App.UserInfo.LevelupRewards = result.LevelupRewards;

                _sendStatisticEventSignal.Dispatch(leftPlayerWon ? StatisticsEventType.PvpWin : StatisticsEventType.PvpLose, App.BattleSettings.BattleType == BattleType.PvpAi ? "BOT" : "PLAYER");
                App.PvpInfo.SetLeagueReward(result.LeagueReward, result.LeagueProgressReward);

                // A chest reward is added to spells, units and the wallet before the result view
                // shows it; without a chest only rank data is shown.
                if (result.ChestReward != null)
                {
                    BattleReward pvpReward = new BattleReward
                    {
                        IsWon = leftPlayerWon,
                        PvpRankDiff = diff,
                        RewardForPvp = true,
                        PvpInfo = result.Pvp,

                        Coins = result.ChestReward.Coins,
                        Dust = result.ChestReward.Dust,
                        Gems = result.ChestReward.Gems,
                        RevengeAvailabilityTime = result.RevengeAvailabilityTime
                    };

                    if (result.ChestReward.Spell != null)
                    {
                        List<SpellAddedResult> newSpells = new List<SpellAddedResult> { result.ChestReward.Spell };
                        App.UserInfo.UpdateSpells(newSpells);
                        pvpReward.NewSpells = newSpells;
                    }

                    if (result.ChestReward.Unit != null)
                    {
                        List<UnitAddedResult> newUnits = new List<UnitAddedResult> { result.ChestReward.Unit };
                        App.UserInfo.UpdateUnits(newUnits);
                        pvpReward.NewUnits = newUnits;
                    }

                    App.UserInfo.Wallet.AddCurrency(CurrencyType.Coins, result.ChestReward.Coins);
                    App.UserInfo.Wallet.AddCurrency(CurrencyType.Dust, result.ChestReward.Dust);
                    App.UserInfo.Wallet.AddCurrency(CurrencyType.Gems, result.ChestReward.Gems);

                    _view.ShowBattleResult(pvpReward);

                    _sendStatisticEventSignal.Dispatch(StatisticsEventType.PvpCollectChest, result.ChestReward.ChestId);
                }
                else
                {
                    _view.ShowBattleResult(new BattleReward
                    {
                        PvpInfo = result.Pvp,
                        IsWon = leftPlayerWon,
                        PvpRankDiff = diff,
                        RevengeAvailabilityTime = result.RevengeAvailabilityTime
                    });
                }
            },
            failed => { LogService.Error(this, LogType.Game, "Finish battle failed {0}", failed.Reason); });
        }

        /// <summary>
        /// Ends a mission battle. _battleEnd is set before the _isQuitting guard, so every call
        /// marks the battle as over but only the first one raises OnBattleEnd and reports the
        /// result. When the connection is down it logs in again first, then reports.
        /// </summary>
        public void SetBattleResult(bool won, GameChampion champion, bool manuallyStopped)
        {
            _battleEnd = true;

            if (_isQuitting)
            {
                return;
            }

            _isQuitting = true;

            if (OnBattleEnd != null)
            {
                OnBattleEnd(won);
            }

            if (ConnectionManager.Instance.IsConnected)
            {
                MissionFinish(won, champion, manuallyStopped, _view.ShowBattleResult);
            }
            else
            {
                ConnectionManager.Instance.Relogin(() =>
                {
                    MissionFinish(won, champion, manuallyStopped, _view.ShowBattleResult);
                });
            }
        }

        /// <summary>
        /// Notify about mission finish.
        /// </summary>
        /// <param name="isVictory">Was battle won?</param>
        /// <param name="champion">Champion.</param>
        /// <param name="manuallyStopped">Mission was stopped manually.</param>
        /// <param name="complete">Mission finish complete callback.</param>
        public void MissionFinish(bool isVictory, GameChampion champion, bool manuallyStopped, Action<BattleReward> complete)
        {
            // The EnemyChampionHpLeft field gets the damage dealt to the right champion, MaxHp
            // minus CurrentHp.
            IUnitModel rightChampionModel = _battleField.GetSideModel(BattleFieldSide.Right).Champion.Model;
            MissionResult missionResult = new MissionResult
            {
                IsVictory = isVictory,
                Champion = champion,
                KilledGuardians = _model.LeftPlayer.KilledEnemyUnits,
                EnemyChampionHpLeft = rightChampionModel.MaxHp - rightChampionModel.CurrentHp,
                ManuallyStopped = manuallyStopped
            };

            // Only campaign and clan boss battles report to the mission proxy; for any other
            // battle type complete is not called.
            switch (App.BattleSettings.BattleType)
            {
                case BattleType.Campaign:
                    CampaignBattleSettings campaignBattleSettings = App.BattleSettings as CampaignBattleSettings;
                    if (campaignBattleSettings != null)
                    {
                        MissionModel mission = campaignBattleSettings.CurrentMission;
                        MissionProxy.MissionFinish(mission, missionResult, complete);
                    }
                    break;
                case BattleType.ClanBoss:
                    // For the clan boss the value becomes this battle's damage measured from the
                    // boss's starting health, for example 5000 - 4200 = 800, and the champion
                    // becomes the boss.
                    missionResult.EnemyChampionHpLeft = (App.BattleSettings as ClanBossBattleSettings).CurrentHealth - rightChampionModel.CurrentHp;
                    missionResult.Champion = rightChampionModel.GameChampion;

                    MissionProxy.ClanMissionFinish(missionResult, complete);
                    break;
            }
        }


        #region SphereFieldController event handlers
        /// <summary>
        /// Cards stay disabled while matches resolve. The match is passed to the current side's
        /// sphere processing. The player counts it as proceeded when it is a direct match, or a
        /// cascade the processor lists among its base matches.
        /// </summary>
        private void StoneBoardViewOnMatching(bool isCascade, Match match)
        {
            _model.CurrentPlayer.DisableCards();
            _battleField.SpheresProcessor.ProcessMatch(match, isCascade, _model.CurrentPlayer.BattleFieldSide);
            
            bool isProceeded = !isCascade || _battleField.SpheresProcessor.BaseMatches.Contains(match);
            _model.CurrentPlayer.ProcessMatch(match, isProceeded);
        }

        /// <summary>
        /// When the board has finished its turn, buffered mana is moved into the pool, the pool is
        /// hidden, and the same side moves to Battle so its units act.
        /// </summary>
        private void SphereFieldOnTurnCompleted()
        {
            LogService.Log(this, LogType.Game, "SphereFieldOnTurnCompleted");
            _model.CurrentPlayer.ManaPool.FillFromBuffer();
            _model.CurrentPlayer.ManaPool.Hide(2f);
            ChangeState(BattleState.Battle, _model.CurrentPlayer.BattleFieldSide);
        }
        #endregion


        #region BattleField event handlers
        /// <summary>
        /// Outside server PvP the turn passes to the opponent once units have acted. In PvP the
        /// side waits, and the server's PvpActorChanged moves the game on.
        /// </summary>
        private void BattleFieldOnProcessUnitsCompleted(BattleFieldSide side)
        {
            LogService.Log(this, LogType.Game, "Battle field process units completed for {0}", side);
            if (App.BattleSettings.BattleType != BattleType.Pvp)
            {
                ChangeState(BattleState.ActorChanged, side.GetOpponentSide());
            }
            else
            {
                ChangeState(BattleState.Wait, side);
            }
        }
        #endregion

        #region CardController Event Handler
        private void OnCardResolved(BaseCard card)
        {
            if (card.IsResolved)
            {
                LogService.Log(this, LogType.Game, "Resolve Card {0} ", card.GameCard.Name);
                _model.CurrentPlayer.OnCardResolved(card.GameCard.Color, card.GameCard.ManaCost);
            }

            CheckPlayerCardsCount();
        }
        #endregion
        #region Pvp
        /// <summary>
        /// Handles the server's turn change in PvP. It syncs the timer to the real time left and
        /// then hands control to the side the message names.
        /// </summary>
        public void BattleManagerOnActorChanged(PvpActorChanged pvpActorChanged)
        {
            // Remaining turn time is measured from when the message arrived (Rutc), so the wait
            // before it is handled is subtracted; e.g. a 30 s turn handled 4 s late leaves 26 s. A zero or negative
            // remainder hides the timer instead of starting it.
            TimeSpan pastTime = DateTime.UtcNow - pvpActorChanged.Rutc;
            double remain = pvpActorChanged.TurnTime.TotalSeconds - pastTime.TotalSeconds;

            if (remain > 0)
            {
                View.Timer.SetTime((float)remain);
                View.Timer.StartHiddenTimer(pvpActorChanged.YourTurn);
            }
            else
            {
                View.Timer.Hide();
            }

            // YourTurn means the local player, who always sits on the left side.
            ChangeState(BattleState.ActorChanged, pvpActorChanged.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right);
        }

        /// <summary>
        /// Puts the current side in Wait; this is also what the delayed coroutine calls after
        /// ActorChanged.
        /// </summary>
        public void Wait()
        {
            ChangeState(BattleState.Wait, _model.CurrentPlayer.BattleFieldSide);
        }
        #endregion
    }
}
