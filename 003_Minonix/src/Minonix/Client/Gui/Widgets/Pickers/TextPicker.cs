/*
 * Shows the picker's selected string in a UnityEngine.UI Text, refreshing it after Init and after
 * each selection change.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Widgets.Pickers
{
    public class TextPicker : PrevNextPickerView
    {
        [SerializeField, UsedImplicitly]
        private Text _text;

        public override void Init(IList<string> items)
        {
            base.Init(items);
            // Needed because the picker's initial selection raises no OnSelectionChanged.
            UpdateText();
        }

        protected override void OnSelectionChanged(int selectedIndex)
        {
            base.OnSelectionChanged(selectedIndex);
            UpdateText();
        }

        private void UpdateText()
        {
            _text.text = Picker.SelectedItem;
        }
    }
}
