using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup
{
    /// <summary>
    /// A popup's text input: OnTextChange on every change of the text (setting Text too),
    /// OnFinishInput when the player ends editing.
    /// </summary>
    public class HeroesInputField : MonoBehaviour
    {
        [SerializeField]
        private InputField _inputField;

        public event Action<string> OnTextChange;
        public event Action<string> OnFinishInput;

        public string Text
        {
            get { return _inputField.text; }
            set { _inputField.text = value; }
        }

        public void SetFocus()
        {
            _inputField.ActivateInputField();
        }

        private void OnEnable()
        {
            _inputField.onValueChanged.AddListener(TextChanged);
            _inputField.onEndEdit.AddListener(EndEdit);
        }

        private void OnDisable()
        {
            _inputField.onValueChanged.RemoveListener(TextChanged);
            _inputField.onEndEdit.RemoveListener(EndEdit);
        }

        private void TextChanged(string text)
        {
            var handler = OnTextChange;
            if (handler != null) handler(text);
        }

        private void EndEdit(string text)
        {
            var handler = OnFinishInput;
            if (handler != null) handler(text);
        }
    }
}
