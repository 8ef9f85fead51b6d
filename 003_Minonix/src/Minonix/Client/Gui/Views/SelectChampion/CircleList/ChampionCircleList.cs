/*
 * A circular champion list that creates three reusable item instances on first use. Every item
 * shares the list's two signals, and the list then hands the slot data to the base class for
 * display.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.CircularScrollingList;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.SelectChampion.CircleList
{
    public class ChampionCircleList : CircleListCtrl<ChampionCircleScrollListItem, ChampionListItemData>
    {
        public Signal<GameChampion> OnItemClickSignal = new Signal<GameChampion>();
        public Signal<int> OnBuySlotSignal = new Signal<int>();

        public override void InitializeList(System.Collections.Generic.List<ChampionListItemData> circleListItemsData)
        {
            // Items are created only when the list is empty, so later calls reuse the same three
            // items.
            if (Items.Count == 0)
            {
                int itemsCount = 3;
                for (int i = 0; i < itemsCount; i++)
                {
                    ChampionCircleScrollListItem item = CreateItemInstance();
                    // Each item gets the list's own signal objects, so one listener on the list
                    // hears clicks from all three items.
                    item.OnClickItem = OnItemClickSignal;
                    item.OnBuySlotSignal = OnBuySlotSignal;
                    AddItem(item);
                }
            }

            base.InitializeList(circleListItemsData);
        }
    }
}
