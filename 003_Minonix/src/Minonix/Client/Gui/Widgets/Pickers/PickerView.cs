/*
 * A base MonoBehaviour that wraps a Picker<string>. Init creates a fresh picker and routes its
 * SelectionChanged event to the virtual OnSelectionChanged for subclasses. The subscription is
 * removed when Init runs again or the object is destroyed.
 */
using System.Collections.Generic;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Pickers
{
    public class PickerView : MonoBehaviour
    {
        public string SelectedItem
        {
            get
            {
                return Picker.SelectedItem;
            }
        }

        public int SelectedIndex
        {
            get
            {
                // Reports 0 before Init. The setter and SelectedItem dereference Picker without a
                // check.
                return Picker != null ? Picker.SelectedIndex : 0;
            }

            set
            {
                Picker.SelectedIndex = value;
            }
        }

        protected Picker<string> Picker { get; set; }

        /// <summary>
        /// The previous picker is unsubscribed before being replaced, so it no longer reaches this
        /// view. The new picker sets index 0 before this subscription exists, so no
        /// OnSelectionChanged call happens for the initial selection.
        /// </summary>
        public virtual void Init(IList<string> items)
        {
            DisposePicker();

            Picker = new Picker<string>(items);
            Picker.SelectionChanged += OnSelectionChanged;
        }

        protected virtual void OnSelectionChanged(int selectedIndex)
        {
        }

        protected virtual void OnDispose()
        {
        }

        [UsedImplicitly]
        protected virtual void OnDestroy()
        {
            DisposePicker();
        }

        /// <summary>
        /// Only removes the event handler; the Picker reference is kept.
        /// </summary>
        private void DisposePicker()
        {
            if (Picker != null)
            {
                Picker.SelectionChanged -= OnSelectionChanged;
            }
        }
    }
}
