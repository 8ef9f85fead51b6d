using Minonix.Client.Sounds;
using UnityEngine;

namespace Scripts.Common
{
    /// <summary>
    /// Plays the click sound when the tk2d UI item on the same object is clicked.
    /// </summary>
    [RequireComponent(typeof(tk2dUIItem))]
    public class HeroesUISoundItem : MonoBehaviour
    {
        [SerializeField]
        private AudioStatics _sound = AudioStatics.Click;

        private tk2dUIItem _uiItem;

        private void OnEnable()
        {
            _uiItem = GetComponent<tk2dUIItem>();
            if (_uiItem != null)
            {
                _uiItem.OnClick += OnClick;
            }
        }

        private void OnDisable()
        {
            if (_uiItem != null)
            {
                _uiItem.OnClick -= OnClick;
            }
        }

        private void OnClick()
        {
            SoundController.Instance.PlayOneShot(_sound);
        }
    }
}
