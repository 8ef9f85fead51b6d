/*
 * Language picker panel. Show builds the button list once from the distinct language keys in the
 * settings, compared without regard to case, and marks the current language. Picking a toggle
 * dispatches ChangeLanguageSignal with that button's id. The handlers are attached in OnEnable and
 * detached in OnDisable, so they only exist while the panel is active. Any back button hides the
 * panel and raises OnHideAction.
 */
using System;
using System.Linq;
using Minonix.Client.Common;
using Minonix.Client.Core;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Settings
{
    public class SelectLanguageView : View
    {
        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ChangeLanguageSignal ChangeLanguageSignal { get; set; }

        [SerializeField]
        private tk2dUIItem[] _btns;
        [SerializeField]
        private LanguageButtonsListView _btnsListView;

        private bool _inited;

        public event Action OnHideAction;

        public void Show()
        {
            // The ids are computed on every Show but only used the first time. Later calls just
            // reactivate the panel.
            var langIds = App.Settings.Languages.Select(lang => lang.Key).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            if (!_inited)
            {
                Init(langIds);
                _inited = true;
            }

            gameObject.SetActive(true);
        }

        private void Init(string[] langIds)
        {
            // The match is case-insensitive. If the current language is not in the list,
            // Array.FindIndex gives -1.
            var currentIndex = Array.FindIndex(langIds, l => l.Equals(App.Settings.CurrentLanguage, StringComparison.OrdinalIgnoreCase));
            _btnsListView.Init(langIds, currentIndex);
        }

        private void OnEnable()
        {
            _btnsListView.ToggleButtonGroup.OnChange += ToggleButtonGroupOnChangeHandler;

            foreach (var btn in _btns)
            {
                btn.OnClick += BackBtnOnClickHandler;
            }
        }

        private void ToggleButtonGroupOnChangeHandler(tk2dUIToggleButtonGroup toggleButtonGroup)
        {
            // Only a LanguageButton selection dispatches. Other toggle types are ignored.
            var languageButton = toggleButtonGroup.SelectedToggleButton as LanguageButton;
            if (languageButton != null)
            {
                ChangeLanguageSignal.Dispatch(languageButton.LanguageId);
            }
        }

        private void OnDisable()
        {
            _btnsListView.ToggleButtonGroup.OnChange -= ToggleButtonGroupOnChangeHandler;

            foreach (var btn in _btns)
            {
                btn.OnClick -= BackBtnOnClickHandler;
            }
        }

        /// <summary>
        /// Deactivating the object also triggers OnDisable, which detaches these click handlers.
        /// </summary>
        private void BackBtnOnClickHandler()
        {
            gameObject.SetActive(false);

            if (OnHideAction != null)
            {
                OnHideAction();
            }
        }
    }
}
