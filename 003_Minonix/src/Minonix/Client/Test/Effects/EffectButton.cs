using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Test.Effects
{
    /// <summary>
    /// A button of the effect test scene: shows an effect name and reports it when clicked.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class EffectButton : MonoBehaviour
    {
        [SerializeField]
        private Text _text;

        private string _effect;

        public event Action<string> EffectSelected;

        public void Init(string effect)
        {
            _effect = effect;
            _text.text = effect;
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (EffectSelected != null)
            {
                EffectSelected(_effect);
            }
        }
    }
}
