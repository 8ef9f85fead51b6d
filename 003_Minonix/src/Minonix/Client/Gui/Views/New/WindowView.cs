/*
 * Drives one shared window panel: its title (set as text or by localization key), an amount label
 * and an amount widget, and showing or hiding the panel while setting the HUD's dust mode. Init
 * must run before Instance or TitleKey are relied on, since it registers the instance and caches
 * the title's LocalizedText.
 */
using Minonix.Client.Gui.Views.Hud;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class WindowView : MonoBehaviour
    {
        public static WindowView Instance { get; private set; }

        [SerializeField]
        private Text _title;
        [SerializeField]
        private GameObject _amountWidget;
        [SerializeField]
        private Text _amountText;
        [SerializeField]
        private HUDView _hud;

        private LocalizedText _titleLocalizeText;

        public string Title
        {
            get
            {
                return _title.text;
            }

            set
            {
                _title.text = value;
            }
        }

        public string TitleKey
        {
            set
            {
                // A key set before Init, or when the title has no LocalizedText component, is
                // silently dropped.
                if (_titleLocalizeText != null)
                {
                    _titleLocalizeText.UpdateValue(value);
                }
            }
        }

        public string AmountValue
        {
            get
            {
                return _amountText.text;
            }

            set
            {
                _amountText.text = value;
            }
        }

        public void Init()
        {
            // A second Init only logs an error, so the first instance and its cached component
            // stay in place.
            if (Instance != null)
            {
                Debug.LogError("Instance already exists.");
                return;
            }

            Instance = this;
            _titleLocalizeText = _title.GetComponent<LocalizedText>();
        }

        public void Show(bool isDustMode = false)
        {
            gameObject.SetActive(true);
            // Each Show sets dust mode, so Show() with no argument turns it off.
            _hud.SetDustMode(isDustMode);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetAmountWidgetVisible(bool isVisible)
        {
            _amountWidget.SetActive(isVisible);
        }
    }
}
