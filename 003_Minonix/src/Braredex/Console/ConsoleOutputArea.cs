using System.Collections.Generic;
using Minonix.Client.Test;
using UnityEngine;

namespace Braredex.Console
{
    /// <summary>
    /// The console's log lines; a chosen log type shows only lines of that type.
    /// </summary>
    public class ConsoleOutputArea : MonoBehaviour
    {
        [SerializeField]
        private ConsoleItem _itemPrefab;

        [SerializeField]
        private Transform _content;

        private readonly List<KeyValuePair<LogType, string>> _lines = new List<KeyValuePair<LogType, string>>();
        private readonly List<ConsoleItem> _items = new List<ConsoleItem>();
        private bool _isSorted;

        public LogType SortLogType { get; private set; }

        public void Add(LogType type, string text)
        {
            _lines.Add(new KeyValuePair<LogType, string>(type, text));
            if (!_isSorted || type == SortLogType)
            {
                AddItem(text);
            }
        }

        public void SortOn(LogType type)
        {
            SortLogType = type;
            _isSorted = true;
            ClearItems();
            foreach (var line in _lines)
            {
                if (line.Key == type)
                {
                    AddItem(line.Value);
                }
            }
        }

        public void Clear()
        {
            _lines.Clear();
            ClearItems();
        }

        private void AddItem(string text)
        {
            var item = Instantiate(_itemPrefab, _content, false);
            item.Init(text);
            _items.Add(item);
        }

        private void ClearItems()
        {
            foreach (var item in _items)
            {
                Destroy(item.gameObject);
            }

            _items.Clear();
        }
    }
}
