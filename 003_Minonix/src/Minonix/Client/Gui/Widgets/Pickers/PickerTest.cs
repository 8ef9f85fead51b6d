/*
 * Fills the serialized TextPicker with three fixed options at Start, so the first option is shown.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.Pickers
{
    public class PickerTest : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private TextPicker _textPicker;

        [UsedImplicitly]
        private void Start()
        {
            var values = new[] { "Open", "Invite Only", "Closed" };
            _textPicker.Init(values);
        }
    }
}
