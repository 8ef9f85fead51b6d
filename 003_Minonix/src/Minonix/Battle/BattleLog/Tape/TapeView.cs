/*
 * Shows battle log events as a scrolling tape of at most eight reused items under a toggleable
 * panel, and reports taps on those items to listeners. AddLogEvent grows the pool through
 * TapeViewFactory until eight items exist, then rotates the pool so the newest event always sits
 * on top. Init must run first, because creating items needs the factory and Open needs the
 * statistics signal. Each frame, Update raycasts the pointer onto the items and raises
 * ShowLogEvent or HideLogEvent, with a half-second throttle between activations while the pointer
 * is held.
 */
namespace Minonix.Battle.BattleLog.Tape
{
    using System;
    using System.Collections.Generic;

    using Minonix.Client.Battle.BattleLog.Events.Models;
    using Minonix.Client.Battle.BattleLog.Tape;
    using Minonix.Client.Core;
    using Minonix.Client.Gui;
    using Minonix.Client.Statistics.Events;
    using Minonix.Client.Statistics.Signals;

    using JetBrains.Annotations;

    using UnityEngine;

    public class TapeView : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// Pool size; once it is reached, the oldest item is recycled for each new event instead of
        /// a new one being created.
        /// </summary>
        private const int TapeItemCount = 8;

        private const float TimeOpenView = 0.5f;
        /// <summary>
        /// Vertical distance the tape travels upward when it is closed.
        /// </summary>
        private const float Height = 9f;

        /// <summary>
        /// Seconds that must pass after one activation before dragging onto another item shows that
        /// item.
        /// </summary>
        private const float MinTimeBeforeNextLogActive = 0.5f;

        #endregion

        #region Fields

        [UsedImplicitly]
        [SerializeField]
        private Transform _tape;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIToggleButton _button;

        private readonly List<TapeItem> _tapeItems = new List<TapeItem>();

        /// <summary>
        /// Maps a raycast hit back to the item that owns the hit transform.
        /// </summary>
        private readonly Dictionary<Transform, TapeItem> _tapeItemsByTransform = new Dictionary<Transform, TapeItem>();

        private TapeViewFactory _tapeViewFactory;

        private TapeItem _activeTapeItem;

        /// <summary>
        /// Real time of the last activation, compared against MinTimeBeforeNextLogActive in
        /// ActivateTapeItem.
        /// </summary>
        private float _lastActiveLogEvent;

        private SendStatisticEventSignal _sendStatisticEventSignal;

        #endregion

        public event Action<BaseEventModel> ShowLogEvent;

        public event Action HideLogEvent;

        public void Init(TapeViewFactory tapeViewFactory)
        {
            _tapeViewFactory = tapeViewFactory;

            // Only the x and y of the battle shift are applied, so the button keeps its depth.
            var shift = new Vector3(App.Instance.BattleShift.x, App.Instance.BattleShift.y, 0f);
            _button.transform.position += shift;

            var context = GuiBootstrap.Instance.GuiContext;

            _sendStatisticEventSignal = context.injectionBinder.GetInstance<SendStatisticEventSignal>();
        }

        public void AddLogEvent(BaseEventModel eventModel)
        {
            if (_tapeItems.Count < TapeItemCount)
            {
                // The new item is appended at the end of the list; UpdateTapeItem then rotates it
                // to the front.
                _tapeItems.Add(CreateTapeItem());
            }

            UpdateTapeItem(eventModel);
        }

        #region UnityMethods

        private void Awake()
        {
            // Toggling the button on opens the tape and toggling it off closes it; the handler is
            // removed again in OnDestroy.
            _button.OnToggle += ButtonOnToggle;
        }

        private void OnDestroy()
        {
            _button.OnToggle -= ButtonOnToggle;
        }
        
        private void ButtonOnToggle(tk2dUIToggleButton tk2dUiToggleButton)
        {
            if (tk2dUiToggleButton.IsOn)
            {
                Open();
            }
            else
            {
                Close();
            }
        }

        private void Open()
        {
            Go.killAllTweensWithTarget(_tape);
            Go.to(_tape, TimeOpenView, new GoTweenConfig().localPosition(Vector3.zero));

            _sendStatisticEventSignal.Dispatch(StatisticsEventType.BattleOpenLog, SendStatisticEventSignal.EmptyArgs);
        }

        private void Close()
        {
            Go.killAllTweensWithTarget(_tape);
            // The target is relative to the current local position, which the killed tween may
            // have left part way through its move.
            Go.to(_tape, TimeOpenView, new GoTweenConfig().localPosition(_tape.localPosition + new Vector3(0f, Height, 0f)));
        }

        private TapeItem CreateTapeItem()
        {
            var tapeItem = _tapeViewFactory.CreateTapeItem();
            tapeItem.transform.parent = _tape;
            // Uses the count before the item is added, so the names run from TapeItem0 to
            // TapeItem7.
            tapeItem.name = "TapeItem" + _tapeItems.Count;
            _tapeItemsByTransform.Add(tapeItem.transform, tapeItem);

            return tapeItem;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                ActivateTapeItem(GetTapeItemTap());
            }

            if (_activeTapeItem != null && Input.GetMouseButton(0))
            {
                var tapeItem = GetTapeItemTap();
                // Fires when the pointer slides onto a different item; sliding off onto nothing
                // yields null, which ActivateTapeItem ignores, so the current item stays shown.
                if (tapeItem != _activeTapeItem)
                {
                    ActivateTapeItem(tapeItem);
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                _activeTapeItem = null;
                // Backdates the timestamp by the throttle so the next press activates at once: the
                // check in ActivateTapeItem reduces to now > release time.
                _lastActiveLogEvent = Time.realtimeSinceStartup - MinTimeBeforeNextLogActive;

                // HideLogEvent is raised on every release, even when no item was shown.
                if (HideLogEvent != null)
                {
                    HideLogEvent();
                }
            }
        }

        private void ActivateTapeItem(TapeItem tapeItem)
        {
            // Example: an item activated at 10.0s blocks a drag onto another item until after
            // 10.5s; a null item never activates.
            if (tapeItem != null && Time.realtimeSinceStartup > _lastActiveLogEvent + MinTimeBeforeNextLogActive)
            {
                if (ShowLogEvent != null)
                {
                    ShowLogEvent(tapeItem.EventModel);
                }

                _activeTapeItem = tapeItem;
                _lastActiveLogEvent = Time.realtimeSinceStartup;
            }
        }

        private TapeItem GetTapeItemTap()
        {
            TapeItem tapeItem = null;
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            // The ray is 100 units long; hits on objects that are not tape items leave tapeItem
            // null.
            if (Physics.Raycast(ray, out hit, 100f) && hit.transform != null)
            {
                _tapeItemsByTransform.TryGetValue(hit.transform, out tapeItem);
            }

            return tapeItem;
        }

        #endregion

        #region Private

        private void UpdateTapeItem(BaseEventModel eventModel)
        {
            // Rotates the list down one slot: with [A,B,C,D] the loop yields [A,A,B,C], then D
            // goes to index 0, giving [D,A,B,C]. Each moved item is repositioned by MoveDown with
            // its new index.
            var lastTapeItem = _tapeItems[_tapeItems.Count - 1];
            for (var i = _tapeItems.Count - 1; i > 0; i--)
            {
                _tapeItems[i] = _tapeItems[i - 1];
                _tapeItems[i].MoveDown(i);
            }

            _tapeItems[0] = lastTapeItem;
            // The front item takes the new event and is reset to the origin before MoveDown places
            // it in row 0.
            _tapeItems[0].ApplyEvent(eventModel);
            _tapeItems[0].ChangePosition(Vector3.zero);
            _tapeItems[0].MoveDown(0);
        }

        #endregion
    }
}
