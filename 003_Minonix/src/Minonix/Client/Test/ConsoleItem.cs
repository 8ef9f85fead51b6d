/*
 * UI component that shows one line of text in its serialized Text field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Test
{
    public class ConsoleItem : MonoBehaviour
    {
        [SerializeField] private Text _text;

        public void Init(string text)
        {
            _text.text = text;
        }
    }
}
