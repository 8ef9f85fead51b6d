/*
 * Drives the battle scene's on-screen side, holding the scene objects set in the editor and
 * exposing them to the battle logic. Init resolves the app, view manager and signals from the GUI
 * injection binder, then fits the camera and layout to the screen aspect. It also hooks the pause
 * button and the Android back button, and Dispose later unhooks them and stops the camera and
 * damage-quad tweens. Between those calls, model state drives the mana pools, toasts, turn banner
 * and timer, and charge travelers fly from board cells to their targets. The back button opens the
 * pause window, except in Pvp and PvpAi battles or while another view is open.
 */
using System;
using System.Collections;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common;
using Minonix.Client.Common.Components;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.ToastNotifications;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Statistics.Signals;
using Motor.Shared.Enums;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Battle.Game
{
    public class BattleGameView : MonoBehaviour, IBattleGameView, IDisposable
    {
        /// <summary>
        /// Width-to-height ratio that ProcessLayout measures the horizontal battle shift against
        /// when the screen is narrower than the minimum aspect.
        /// </summary>
        private const float OriginAspect = 0.75f;

        [SerializeField, UsedImplicitly] private Camera _camera;
        [SerializeField, UsedImplicitly] private TopPanel _topPanel;
        [SerializeField, UsedImplicitly] private PlayerContainer _leftPlayerContainer;
        [SerializeField, UsedImplicitly] private PlayerContainer _rightPlayerContainer;
        [SerializeField, UsedImplicitly] private StoneBoardView _stoneBoardView;
        [SerializeField, UsedImplicitly] private BattleField _battleField;
        [SerializeField, UsedImplicitly] private Transform _gui;
        [SerializeField, UsedImplicitly] private tk2dSlicedSprite _vignette;
        [SerializeField, UsedImplicitly] private YourTurn _yourTurn;
        [SerializeField, UsedImplicitly] private ComboIndicator _comboIndicator;
        [SerializeField, UsedImplicitly] private ChargeTraveler _chargeTravelerPrefab;
        [SerializeField, UsedImplicitly] private GameObject _damageQuad;
        [SerializeField, UsedImplicitly] private LootDropper _lootDropper;
        [SerializeField, UsedImplicitly] private GameObject _debug;
        [SerializeField, UsedImplicitly] private tk2dUIToggleButton _AIButton;
        [SerializeField, UsedImplicitly] private Transform _toastNotifPos;
        [SerializeField, UsedImplicitly] private Transform _leftCardSelectedXPosition;
        [SerializeField, UsedImplicitly] private Transform _rightCardSelectedXPosition;
        [SerializeField, UsedImplicitly] private AnchorMultiResolution[] _anchors;
        [SerializeField, UsedImplicitly] private PvpTimer _timer;

        /// <summary>
        /// Vertical offset taken off a board cell's position so charge travelers start below the
        /// cell; z is also lowered by 5.
        /// </summary>
        private const float ChargeTravelerStep = 9.25f;

        /// <summary>
        /// Recorded in Init from the damage quad's position at that moment.
        /// </summary>
        private Vector3 _startDamageQuadPosition;

        private StoneBoardEditor _stoneBoardEditor;


        private SendStatisticEventSignal _sendStatisticEventSignal;
        private Core.IApp _app;

        private BattleEndSignal _battleEndSignal;

        public event Action<bool> OnPause;

        private BattleGameModel _battleGameModel;

        public IViewManager ViewManager { get; set; }
        public bool IgnoreAnimation { get; set; }

        public Camera Camera
        {
            get { return _camera; }
        }

        public TopPanel TopPanel
        {
            get { return _topPanel; }
        }

        public float LeftCardSelectedXPosition
        {
            get { return _leftCardSelectedXPosition.position.x; }
        }

        public float RightCardSelectedXPosition
        {
            get { return _rightCardSelectedXPosition.position.x; }
        }

        public PlayerContainer LeftPlayerContainer
        {
            get { return _leftPlayerContainer; }
        }

        public PlayerContainer RightPlayerContainer
        {
            get { return _rightPlayerContainer; }
        }

        public PvpTimer Timer
        {
            get { return _timer; }
        }

        public IStoneBoardView StoneBoardView
        {
            get { return _stoneBoardView; }
        }

        /// <summary>
        /// Services must be resolved before ProcessLayout runs, since it reads _app.Settings and
        /// writes _app.BattleShift; the debug object is destroyed unless the app is in debug mode.
        /// </summary>
        public void Init(BattleGameModel battleGameModel)
        {
            var injectionBinder = Minonix.Client.Gui.GuiBootstrap.Instance.GuiContext.injectionBinder;
            _sendStatisticEventSignal = injectionBinder.GetInstance<SendStatisticEventSignal>();
            _app = injectionBinder.GetInstance<Core.IApp>();
            ViewManager = injectionBinder.GetInstance<IViewManager>();
            _battleGameModel = battleGameModel;

            _startDamageQuadPosition = _damageQuad.transform.position;

            _battleEndSignal = injectionBinder.GetInstance<BattleEndSignal>();
            // ProcessLayout shifts the stone board editor only if it already exists, so an editor
            // created later through InitializeStoneBoardEditor is not moved.
            ProcessLayout();
            _topPanel.OnPauseClick += SetPause;
            if (!_app.IsDebug && _debug != null)
                Destroy(_debug);
            // The back handler is removed again in Dispose, SetPause(true), ShowBattleResult,
            // OnBackToMapClickHandler and by the handler itself; removing a delegate that is not
            // subscribed does nothing in C#.
            EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
            BattleStart();
        }

        public void BattleStart()
        {
            SetDamageQuadVisibility(true);
            _yourTurn.gameObject.SetActive(false);
        }

        public void Dispose()
        {
            _topPanel.OnPauseClick -= SetPause;
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            Go.killAllTweensWithTarget(_damageQuad.transform);
            Go.killAllTweensWithTarget(_camera.transform);
        }

        /// <summary>
        /// CreateInstance may return null, and then the editor field stays null and nothing is
        /// initialized.
        /// </summary>
        public void InitializeStoneBoardEditor(IStoneBoardController stoneBoardController, IInputController inputController)
        {
            _stoneBoardEditor = StoneBoardEditor.CreateInstance();
            if (_stoneBoardEditor != null)
                _stoneBoardEditor.Initialize(stoneBoardController, inputController);
        }

        /// <summary>
        /// With no prefab or IgnoreAnimation set, nothing is spawned and callBack is never invoked.
        /// </summary>
        public void CreateChargeTraveler(ColorType color, GridPosition gridPosition, Vector3 toPosition, Action callBack = null)
        {
            if (_chargeTravelerPrefab == null || IgnoreAnimation)
                return;
            // A cell at (2, 20, 0) gives a start of (2, 10.75, -5).
            var startPosition = _stoneBoardView.GetPositionFromGridPosition(gridPosition) - new Vector3(0f, ChargeTravelerStep, 5f);
            var chargeTraveler = (ChargeTraveler)Instantiate(_chargeTravelerPrefab, startPosition, Quaternion.identity);
            chargeTraveler.Init(color, toPosition, callBack);
        }


        /// <summary>
        /// Spawns one traveler for each left-player hand slot whose card matches the color and
        /// whose sphere value is above zero; unlike CreateChargeTraveler, IgnoreAnimation is not
        /// checked.
        /// </summary>
        public void CreateChargeTravelerToSpells(ColorType color, GridPosition gridPosition)
        {
            if (_chargeTravelerPrefab == null)
                return;

            if (_battleGameModel.LeftPlayer.HandCards != null)
                for (int i = 0; i < _battleGameModel.LeftPlayer.HandCards.Length; i++)
                {
                    if (_battleGameModel.LeftPlayer.HandCards[i] == null || _battleGameModel.LeftPlayer.HandCards[i].GameCard.Color != color)
                        continue;
                    // The hand index doubles as the sphere index, so slot i's card feeds sphere i.
                    var sphere = _leftPlayerContainer.ChargeSpherePanel.GetSphere(i);

                    if (sphere.Value <= 0) continue;
                    var startPosition = _stoneBoardView.GetPositionFromGridPosition(gridPosition) - new Vector3(0f, ChargeTravelerStep, 5f);
                    var chargeTraveler = (ChargeTraveler)Instantiate(_chargeTravelerPrefab, startPosition, Quaternion.identity);
                    Vector3 targetPos = _leftPlayerContainer.ChargeSpherePanel.GetSpherePos(i);
                    // The sphere variable is declared inside the loop, so each callback refreshes
                    // its own sphere on arrival.
                    chargeTraveler.Init(color, targetPos, () =>
                    {
                        sphere.UpdateSphere();
                    });
                }
        }

        public void ShakeCamera()
        {
            // Shakes the camera position for 0.5 seconds with an amplitude of 0.5 on both axes.
            Go.to(_camera.transform, 0.5f, new GoTweenConfig().shake(Vector2.one * 0.5f, GoShakeType.Position, 1, false));
        }

        public void SetDamageQuadVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// Back-button handling is dropped first so it cannot open the pause window over the
        /// result; the end signal is dispatched after WinLosePopupDelay seconds by a coroutine on
        /// this object.
        /// </summary>
        public void ShowBattleResult(BattleReward reward)
        {
            ToastNotification.Instance.Hide();
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            StartCoroutine(CallActionWithDelayed(_battleGameModel.WinLosePopupDelay, () => { _battleEndSignal.Dispatch(reward); }));
        }

        /// <summary>
        /// Hiding uses a fixed 0.3-second delay, while showing is immediate.
        /// </summary>
        public void SetManaPoolsVisibility(bool isVisible)
        {
            if (isVisible)
            {
                _battleGameModel.LeftPlayer.ManaPool.Show();
                _battleGameModel.RightPlayer.ManaPool.Show();
            }
            else
            {
                _battleGameModel.LeftPlayer.ManaPool.Hide(0.3f);
                _battleGameModel.RightPlayer.ManaPool.Hide(0.3f);
            }
        }

        /// <summary>
        /// Only the left player's pool displays the cost.
        /// </summary>
        public void ShowManaPoolsCounter(ColorType color, int manaCost)
        {
            _battleGameModel.LeftPlayer.ManaPool.ShowManaCost(color, manaCost);
        }

        public void HideManaPool(float delay)
        {
            _battleGameModel.LeftPlayer.ManaPool.Hide(delay);
            _battleGameModel.RightPlayer.ManaPool.Hide(delay);
        }

        /// <summary>
        /// Restores time scale 1 and sets WinLosePopupDelay to zero, the wait ShowBattleResult uses
        /// before dispatching the end signal.
        /// </summary>
        public void OnBackToMapClickHandler()
        {
            _topPanel.OnPauseClick -= SetPause;
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            Time.timeScale = 1;
            _battleGameModel.WinLosePopupDelay = 0f;
            BattleGame.Instance.SetBattleResult(false, _app.PlayerChampion, true);
        }

        /// <summary>
        /// true removes the back handler and opens "PauseWindow"; false subscribes it again. In
        /// both cases OnPause is raised afterwards with the flag.
        /// </summary>
        public void SetPause(bool flag = false)
        {
            if (flag)
            {
                EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
                ViewManager.AddView("PauseWindow", null);
            }
            else
            {
                EventController.OnAndroidBackClick += EventControllerOnAndroidBackClick;
            }
            if (OnPause != null)
                OnPause(flag);
        }

        /// <summary>
        /// Toasts show only on the left side's turn, except NotYourTurn and CardIsOver, which show
        /// on either side; nothing shows when there is no current player.
        /// </summary>
        public void Notify(ToastNotificationType toastNotificationType)
        {
            if (_battleGameModel.CurrentPlayer == null)
                return;
            if (_battleGameModel.CurrentPlayer.BattleFieldSide == BattleFieldSide.Left || toastNotificationType == ToastNotificationType.NotYourTurn || toastNotificationType == ToastNotificationType.CardIsOver)
                ToastNotification.Instance.Show(toastNotificationType, _toastNotifPos.position);
        }

        /// <summary>
        /// With the timer enabled, it is hidden and shown again for the new side; only a left-side
        /// turn clears the toast and shows the your-turn banners.
        /// </summary>
        public void ShowActorChanged(bool isLeftSide)
        {
            if (_app.BattleSettings.IsTimerEnabled)
            {
                _timer.Hide();
                _timer.Show(isLeftSide);
            }

            _comboIndicator.IsLeftSide = isLeftSide;
            if (isLeftSide)
            {
                ToastNotification.Instance.Hide();
                _yourTurn.Show();
                _comboIndicator.ShowYourTurn();
            }
        }

        public void CreateCoins(Vector3 position, int coins)
        {
            _lootDropper.CreateCoins(position, coins);
        }

        /// <summary>
        /// Ignored while the pause window is active or any view is open. Otherwise the handler
        /// unsubscribes before the battle-type check, so in Pvp and PvpAi later back presses do
        /// nothing until SetPause(false) subscribes it again.
        /// </summary>
        private void EventControllerOnAndroidBackClick(bool flag)
        {
            var view = ViewManager.GetView("PauseWindow");
            if (view != null && view.gameObject.activeSelf) return;
            if (ViewManager.GetCountViews() != 0) return;
            EventController.OnAndroidBackClick -= EventControllerOnAndroidBackClick;
            if (_app.BattleSettings.BattleType == BattleType.Pvp ||
                _app.BattleSettings.BattleType == BattleType.PvpAi) return;
            SetPause(true);
        }

        private IEnumerator CallActionWithDelayed(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// A screen at or above the minimum aspect only widens the vignette: with aspect 0.75 and
        /// minimum 0.6, its width grows by 1.25 times. A narrower screen raises the orthographic
        /// size instead, so the visible width matches the minimum aspect.
        /// </summary>
        private void ProcessLayout()
        {
            float minAspect = _app.Settings.MinAspect;

            if (_camera.aspect >= minAspect)
            {
                _vignette.dimensions = new Vector2(_vignette.dimensions.x * (_camera.aspect / minAspect), _vignette.dimensions.y);
                SetAnchors();
                _timer.Init();
                TopPanel.SetChatButtonPosition();
                return;
            }

            float oldSize = _camera.orthographicSize;
            // With size 10, aspect 0.5 and minimum 0.6, the size becomes 12 and delta.y becomes 2.
            _camera.orthographicSize *= minAspect / _camera.aspect;
            var delta = new Vector3(0, _camera.orthographicSize - oldSize, 0);
            // Continuing the example, 2·12·0.5 − 2·10·0.75 = −3, so BattleShift becomes (−1.5, 2).
            var moveBettleField = 2 * _camera.orthographicSize * _camera.aspect - 2 * oldSize * OriginAspect;
            _app.BattleShift = new Vector2(moveBettleField / 2, _camera.orthographicSize - oldSize);

            // The board and player containers move down by the added height, while the GUI and the
            // editor move up.
            _stoneBoardView.transform.position -= delta;
            _leftPlayerContainer.transform.position -= delta;
            _rightPlayerContainer.transform.position -= delta;
            _gui.position += delta;

            if (_stoneBoardEditor != null)
                _stoneBoardEditor.transform.position += delta;

            // Height grows by twice delta.y times the vignette's vertical scale, covering the
            // extra space at both the top and the bottom.
            _vignette.dimensions += new Vector2(0f, delta.y * _vignette.scale.y * 2);

            SetAnchors();
            _timer.Init();
            _topPanel.ProcessLayout();
        }

        /// <summary>
        /// Re-applies every anchor once the camera and positions are final.
        /// </summary>
        private void SetAnchors()
        {
            foreach (var anchorRight in _anchors)
            {
                anchorRight.setAnchor();
            }
        }
    }
}
