using Braredex.Console.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace Braredex.Console
{
    /// <summary>
    /// The debug console: collects the log into its output area and lists the commands of a set
    /// as buttons, registering the set the first time it is shown.
    /// </summary>
    public class ConsoleUI : MonoBehaviour
    {
        public ConsoleOutputArea OutputArea;

        [SerializeField]
        private GameObject _consoleRoot;

        [SerializeField]
        private GameObject _commandsPanel;

        [SerializeField]
        private Transform _commandsContent;

        [SerializeField]
        private Button _commandButtonPrefab;

        private void OnEnable()
        {
            Application.logMessageReceived += OnLogMessageReceived;
        }

        private void OnDisable()
        {
            Application.logMessageReceived -= OnLogMessageReceived;
        }

        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            OutputArea.Add(type, condition);
        }

        public void SortOn(LogType logType)
        {
            OutputArea.SortOn(logType);
        }

        public void ClearOutput()
        {
            OutputArea.Clear();
        }

        public void ToggleConsole()
        {
            _consoleRoot.SetActive(!_consoleRoot.activeSelf);
        }

        public void ShowCommandsPanel()
        {
            ShowCommands(CommandsEnum.Standart);
        }

        public void ShowTutorialPanel()
        {
            ShowCommands(CommandsEnum.Custom);
        }

        public void ShowSpellsPanel()
        {
            ShowCommands(CommandsEnum.Custom2);
        }

        private void ShowCommands(CommandsEnum type)
        {
            if (!ConsoleCommandsDatabase.HasCommands(type))
            {
                ConsoleCommands.RegisterCommands(type);
            }

            for (var i = _commandsContent.childCount - 1; i >= 0; i--)
            {
                Destroy(_commandsContent.GetChild(i).gameObject);
            }

            foreach (var command in ConsoleCommandsDatabase.GetCommands(type))
            {
                var button = Instantiate(_commandButtonPrefab, _commandsContent, false);
                button.name = command.Name;
                button.GetComponentInChildren<Text>().text = command.Name;
                var consoleCommand = command;
                button.onClick.AddListener(() => consoleCommand.Execute());
                button.gameObject.SetActive(true);
            }

            _commandsPanel.SetActive(true);
        }
    }
}
