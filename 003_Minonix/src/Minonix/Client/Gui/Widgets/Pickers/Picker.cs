/*
 * Tracks a selected index over a list and raises SelectionChanged on every accepted assignment,
 * even if the value is unchanged. Out-of-range assignments log an error and keep the previous
 * index. Next and previous stepping wrap around both ends of the list.
 */
using System;
using System.Collections.Generic;
using Minonix.Utils.Logger;

namespace Minonix.Client.Gui.Widgets.Pickers
{
    public class Picker<T>
    {
        private readonly IList<T> _items;

        private int _seletedItemIndex;

        public Picker(IList<T> items)
            : this(items, 0)
        {
        }

        /// <summary>
        /// Goes through the setter, so an invalid start index is logged and the index stays 0. No
        /// event reaches subscribers here, because none can have subscribed yet.
        /// </summary>
        public Picker(IList<T> items, int selectedIndex)
        {
            _items = items;
            SelectedIndex = selectedIndex;
        }

        public event Action<int> SelectionChanged;

        public T SelectedItem
        {
            get
            {
                return _items[_seletedItemIndex];
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _seletedItemIndex;
            }

            set
            {
                if (value < 0 || value >= _items.Count)
                {
                    LogService.Error(this, Minonix.Core.Logger.LogType.None, "index out of range: {0} of {1} elements", value, _items.Count);
                    return;
                }

                _seletedItemIndex = value;

                if (SelectionChanged != null)
                {
                    SelectionChanged.Invoke(value);
                }
            }
        }

        public bool Type { get; set; }

        public bool Cyclical { get; set; }

        /// <summary>
        /// Wraps to the start: with 3 items, index 2 steps to 0.
        /// </summary>
        public T SelectNextItem()
        {
            if (_seletedItemIndex + 1 >= _items.Count)
            {
                SelectedIndex = 0;
            }
            else
            {
                SelectedIndex++;
            }

            return SelectedItem;
        }

        /// <summary>
        /// Wraps to the end: with 3 items, index 0 steps to 2.
        /// </summary>
        public T SelectPreviousItem()
        {
            if (_seletedItemIndex - 1 < 0)
            {
                SelectedIndex = _items.Count - 1;
            }
            else
            {
                SelectedIndex--;
            }

            return SelectedItem;
        }
    }
}
