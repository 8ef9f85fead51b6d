/*
 * Scroll list of artifact request rows. A refresh that brings the same requests in the same order
 * reuses the existing rows, and any other refresh rebuilds the sizing.
 */
using System.Collections.Generic;
using Minonix.Client.Common;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Domain;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest
{
    public sealed class ArtifactRequestListView : BaseScrollViewWithPool<ArtifactRequestItemView, ArtifactRequestItem>
    {
        /// <summary>
        /// The first fill uses the base setup. Later fills update rows in place by RequestId if the
        /// new list holds the same requests in the same order; otherwise Items is replaced and the sizing rebuilt.
        /// </summary>
        public override void InitializeList(List<ArtifactRequestItem> data)
        {
            if (Items.Count == 0)
            {
                base.InitializeList(data);
                return;
            }

            // Count is checked first so HasSameRequestOrder can index Items at every position of
            // data. For example old [A,B] with new [A,B] updates in place, while [B,A] or [A,B,C]
            // rebuilds.
            if (data.Count == Items.Count && HasSameRequestOrder(data))
            {
                // Each new item replaces the entry with the same RequestId, found by a linear
                // search for each item.
                foreach (var item in data)
                    UpdateListData(item);
                UpdateListByItemId();
            }
            else
            {
                Items = data;
                InitializeSize();
                UpdateItemsData();
                UpdateListGraphics();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // The row prefab is loaded here, so it is set before any list fill.
            ItemPrefab = HeroesAssetManager.Instance.GetAsset<ArtifactRequestItemView>("UI/View/Clans/ArtifactRequestItemView.prefab");
        }

        private bool HasSameRequestOrder(List<ArtifactRequestItem> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (!Equals(Items[i].RequestId, data[i].RequestId))
                    return false;
            }
            return true;
        }

        private void UpdateListData(ArtifactRequestItem requestItem)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].RequestId == requestItem.RequestId)
                {
                    Items[i] = requestItem;
                    break;
                }
            }
        }
    }
}
