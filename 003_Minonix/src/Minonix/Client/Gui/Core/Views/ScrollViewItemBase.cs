/*
 * Base for one list row bound to an item, working in clickable or checkable mode. The mode and the
 * checked state live in the serialized ScrollViewItemBaseSettings. The owning list passes the item
 * and mode through Init and its handlers through SetCallbacks. A pointer click either flips
 * Checked and calls the check callback, or calls the click callback, depending on the mode.
 */
using System;
using JetBrains.Annotations;
using Minonix.Client.Common;
using Scripts.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Minonix.Client.Gui.Core.Views
{
    public abstract class ScrollViewItemBase<T> : View, IPointerClickHandler
    {
        public T Item { get; protected set; }

        [SerializeField] protected ScrollViewItemBaseSettings ScrollViewItemBaseSettings;

        private Action<ScrollViewItemBase<T>> _clickCallback;
        private Action<ScrollViewItemBase<T>> _checkCallback;

        /// <summary>
        /// Setting Checked shows or hides every checkmark to match; a null checkmark array is
        /// skipped.
        /// </summary>
        public virtual bool Checked
        {
            get { return ScrollViewItemBaseSettings.Checked; }
            set
            {
                ScrollViewItemBaseSettings.Checked = value;

                if (ScrollViewItemBaseSettings.ToggleCheckmarks != null)
                    foreach (RectTransform rectTransform in ScrollViewItemBaseSettings.ToggleCheckmarks)
                    {
                        rectTransform.gameObject.SetActive(ScrollViewItemBaseSettings.Checked);
                    }
            }
        }

        protected override void Awake()
        {
            // Applies the mode stored in the serialized settings before Init can change it.
            SetMode(ScrollViewItemBaseSettings.ItemMode);
        }

        public void SetMode(ScrollViewItemMode mode)
        {
            ScrollViewItemBaseSettings.ItemMode = mode;
            if (mode == ScrollViewItemMode.Checkable)
                Checked = Checked;
            if (ScrollViewItemBaseSettings.ToggleBackground != null)
                ScrollViewItemBaseSettings.ToggleBackground.gameObject.SetActive(mode == ScrollViewItemMode.Checkable);
        }

        public virtual void Init(T item, ScrollViewItemMode mode = ScrollViewItemMode.Clickable)
        {
            Item = item;
            ScrollViewItemBaseSettings.ItemMode = mode;
            SetMode(mode);
        }

        public virtual void SetCallbacks(Action<ScrollViewItemBase<T>> clickCallback, Action<ScrollViewItemBase<T>> checkCallback)
        {
            _clickCallback = clickCallback;
            _checkCallback = checkCallback;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            switch (ScrollViewItemBaseSettings.ItemMode)
            {
                case ScrollViewItemMode.Checkable:
                    // Checked flips before the check callback runs, so the callback sees the new
                    // value.
                    Checked = !Checked;
                    if (_checkCallback != null)
                        _checkCallback(this);
                    break;
                case ScrollViewItemMode.Clickable:
                    if (_clickCallback != null)
                        _clickCallback(this);
                    break;
            }
        }
    }

    [System.Serializable]
    public class ScrollViewItemBaseSettings
    {
        public ScrollViewItemMode ItemMode;
        [ReadOnly]
        public bool Checked;
        public RectTransform ToggleBackground;
        public RectTransform[] ToggleCheckmarks;
    }
}
