/*
 * Accordion driven by a toggle button group. Selecting button i expands item i, moves the items
 * before it up and moves the items after it down. Start passes the shared ease and duration to
 * every item, expands item 0 without animation and only then subscribes to the group, so the first
 * expand is not driven by the group. Once the selected item finishes moving, ExpandCompleted is
 * raised, followed by OnComplete.
 */
using System;
using Minonix.Client.Gui.Core.tk2d;
using UnityEngine;
namespace Minonix.Client.Gui.Widgets {

    /// <summary>
    /// Class for accordion with tk2dUIAccordionItem.
    /// </summary>
    class tk2dUIAccordion : MonoBehaviour {

        [SerializeField]
        private tk2dUIToggleButtonGroup _toggleButtonGroup;

        [SerializeField]
        private tk2dUIAccordionItem[] _items;

        /// <summary>
        /// Ease and duration passed once to every item in Start; later changes have no effect.
        /// </summary>
        [SerializeField]
        private GoEaseType _moveEaseType = GoEaseType.ExpoOut;

        [SerializeField]
        private float _moveTime = 0.7f;

        #region Events
        /// <summary>
        /// Event, which calls then item into accordion was expanded.
        /// </summary>
        public event Action<tk2dUIAccordion, tk2dUIAccordionItem> ExpandCompleted;
        /// <summary>
        /// Event, which calls then item into accordion was expanded.
        /// </summary>
        public event Action OnComplete;
        #endregion

        private void Start () {
            for (int i = 0; i < _items.Length; i++) {
                _items[i].Init(_moveEaseType, _moveTime);
            }

            ExpandItem(0, false);
            // Subscribes after the initial expand; OnDestroy removes this handler again.
            _toggleButtonGroup.OnChange += ToggleButtonGroupChangeHandler;
        }

        private void OnDestroy () {
            _toggleButtonGroup.OnChange -= ToggleButtonGroupChangeHandler;
        }

        private void ToggleButtonGroupChangeHandler (tk2dUIToggleButtonGroup group) {
            // The group's selected index is used directly as the item index, so buttons and items
            // must share order and count.
            ExpandItem(group.SelectedIndex, true);
        }

        /// <summary>
        /// Метод для перемещения вверх объекта под номером индекса.
        /// </summary>
        /// <param name="index">Индекс объекта для всплытия.</param>
        public void ExpandItem (int index, bool animated) {
            // The group is only written when it differs, so a call coming from the group leaves
            // its selection untouched.
            if (_toggleButtonGroup.SelectedIndex != index) {
                _toggleButtonGroup.SelectedIndex = index;
            }

            for (int i = 0; i < index; i++) {
                _items[i].MoveUp(animated, null);
            }
            // Only the expanded item gets a completion callback, so the events fire once per
            // ExpandItem call.
            _items[index].MoveUp(animated,
                (item) => {InvokeExpandCompleted(this, item);});

            for (int i = index + 1; i < _items.Length; i++) {
                _items[i].MoveDown(animated);
            }
        }

        #region Invoke Events

        protected virtual void InvokeExpandCompleted (tk2dUIAccordion accordion, tk2dUIAccordionItem item) {
            // ExpandCompleted fires before OnComplete.
            if (ExpandCompleted != null) {
                ExpandCompleted(accordion, item);
            }
            if (OnComplete != null) {
                OnComplete();
            }
        }

        #endregion
    }
}
