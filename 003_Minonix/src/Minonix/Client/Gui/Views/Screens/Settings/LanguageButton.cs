/*
 * Toggle button bound to a language id. Its label uses the localization key "LanguageBtn_" plus
 * that id, so "en" gives "LanguageBtn_en".
 */
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Settings
{
    public class LanguageButton : tk2dUIToggleButton
    {
        [SerializeField]
        private LocalizedText _label;

        public string LanguageId { get; private set; }

        public void Init(string languageId)
        {
            LanguageId = languageId;
            _label.UpdateValue(string.Format("LanguageBtn_{0}", languageId));
        }
    }
}
