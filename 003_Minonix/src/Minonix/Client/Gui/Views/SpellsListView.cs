/*
 * A scroll list of spell cards that caps how many can be checked at once at DeckSize and reports
 * the checked count through SelectionChanged.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Core.Views;
using Minonix.Client.Utils.ActionQueue;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    public class SpellsListView : ScrollViewBase<GameCard, SpellCardView>
    {
        public int DeckSize { get; set; }

        public event Action<int> SelectionChanged;

        protected virtual void InvokeSelectionChanged(int selectedCount)
        {
            Action<int> handler = SelectionChanged;
            if (handler != null)
            {
                handler(selectedCount);
            }
        }

        protected override void ItemCheckHandler(ScrollViewItemBase<GameCard> item)
        {
            base.ItemCheckHandler(item);
            List<SpellCardView> selectedItems = _viewItems.FindAll(i => i.Checked);

            // Example: with DeckSize 3 and three cards checked, checking a fourth makes the count
            // 4, so that card is unchecked again and no event fires. With DeckSize 0, every check
            // is undone.
            if (selectedItems.Count > DeckSize)
            {
                item.Checked = false;
            }
            else
            {
                InvokeSelectionChanged(selectedItems.Count);
            }
        }
    }
}
