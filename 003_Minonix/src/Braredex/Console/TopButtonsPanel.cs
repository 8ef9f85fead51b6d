/*
 * Connects the console's top-bar buttons to actions on the ConsoleUI held in ui. Listeners are
 * added in OnEnable and removed with the same method groups in OnDisable, so repeated enable
 * cycles never stack duplicate handlers. The sort button cycles the log filter through Error,
 * Warning, Log and back to Error. It tints its background to match before passing the new type to
 * ui.
 */
using UnityEngine;

using UnityEngine.UI;
using Minonix.Client.Core.Singleton;
using System.Collections.Generic;

namespace Braredex.Console
{
    public class TopButtonsPanel : MonoBehaviour
    {
        public Button Clear;
        public Button SortOn;
        public Image SortOnImageBgImage;
        public Button Hide;
        public Button Commands;
        public Button TutorialButton;
        public Button SpellButton;
        public ConsoleUI ui;

        /// <summary>
        /// Order of the sort cycle. If the current SortLogType is not in this list, IndexOf returns
        /// -1 and the next pick is Error at index 0.
        /// </summary>
        private List<LogType> _sortTypes = new List<LogType> { LogType.Error, LogType.Warning, LogType.Log };


        private void OnEnable()
        {
            Clear.onClick.AddListener(OnClickClearHandler);
            SortOn.onClick.AddListener(SortOnHandler);
            Hide.onClick.AddListener(OnClickHideHandler);
            Commands.onClick.AddListener(OnClickCommandsHandler);
            TutorialButton.onClick.AddListener(OnClickTutorialHandler);
            SpellButton.onClick.AddListener(OnClickSpellButtonHandler);
        }

        private void SortOnHandler()
        {
            // The current filter is read from the output area each click, so this panel keeps no
            // filter state of its own.
            int i = _sortTypes.IndexOf(ui.OutputArea.SortLogType);
            // Wraps past the end: from Log at index 2, 3 is not below Count 3, so the next pick is
            // Error at index 0.
            i = i + 1 < _sortTypes.Count ? i + 1 : 0;
            LogType newLogType = _sortTypes[i];

            switch (newLogType)
            {
                case LogType.Error:
                    SortOnImageBgImage.color = Color.red;
                    break;

                case LogType.Warning:
                    SortOnImageBgImage.color = Color.yellow;
                    break;

                // Log, the only other value the list can yield, shows white.
                default:
                    SortOnImageBgImage.color = Color.white;
                    break;
            }
            ui.SortOn(newLogType);
        }

        private void OnClickClearHandler()
        {
            ui.ClearOutput();
        }

        private void OnClickHideHandler()
        {
            ui.ToggleConsole();
        }

        private void OnClickCommandsHandler()
        {
            ui.ShowCommandsPanel();
        }

        private void OnClickTutorialHandler()
        {
            ui.ShowTutorialPanel();
        }

        private void OnClickSpellButtonHandler()
        {
            ui.ShowSpellsPanel();
        }

        private void OnDisable()
        {
            Clear.onClick.RemoveListener(OnClickClearHandler);
            SortOn.onClick.RemoveListener(SortOnHandler);
            Hide.onClick.RemoveListener(OnClickHideHandler);
            Commands.onClick.RemoveListener(OnClickCommandsHandler); ;
            TutorialButton.onClick.RemoveListener(OnClickTutorialHandler);
            SpellButton.onClick.RemoveListener(OnClickSpellButtonHandler);
        }
    }
}
