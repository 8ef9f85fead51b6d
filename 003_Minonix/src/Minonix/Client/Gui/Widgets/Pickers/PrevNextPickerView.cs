/*
 * Adds tk2d next and previous buttons that step the picker with wrap-around. Click handlers are
 * attached in Start and detached in OnDestroy.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Pickers
{
    public class PrevNextPickerView : PickerView
    {
        [SerializeField, UsedImplicitly]
        private tk2dUIItem _nextItemBtn;

        [SerializeField, UsedImplicitly]
        private tk2dUIItem _prevItemBtn;

        [UsedImplicitly]
        protected virtual void Start()
        {
            _nextItemBtn.OnClick += NextItemBtnClickHandler;
            _prevItemBtn.OnClick += PrevItemBtnClickHandler;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _nextItemBtn.OnClick -= NextItemBtnClickHandler;
            _prevItemBtn.OnClick -= PrevItemBtnClickHandler;
        }

        /// <summary>
        /// The returned item is ignored; the view reacts through OnSelectionChanged, which the
        /// picker's setter triggers.
        /// </summary>
        protected virtual void NextItemBtnClickHandler()
        {
            Picker.SelectNextItem();
        }

        protected virtual void PrevItemBtnClickHandler()
        {
            Picker.SelectPreviousItem();
        }
    }
}
