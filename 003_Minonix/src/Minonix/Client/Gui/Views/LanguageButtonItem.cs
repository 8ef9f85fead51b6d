/*
 * Scroll-view item wrapping one language button; Init names the game object after the language id,
 * stores the id and passes it on to the button.
 */
using Minonix.Client.Gui.Views.Screens.Settings;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    internal class LanguageButtonItem : BaseScrollViewItem
    {
        [SerializeField]
        private LanguageButton _languageButton;

        public string LanguageId
        {
            get;
            private set;
        }

        public LanguageButton LanguageButton
        {
            get
            {
                return _languageButton;
            }
        }

        public void Init(string languageId)
        {
            // For id "fr" the object is named "LanguageBtn_fr".
            gameObject.name = "LanguageBtn_" + languageId;
            LanguageId = languageId;
            _languageButton.Init(languageId);
        }
    }
}
