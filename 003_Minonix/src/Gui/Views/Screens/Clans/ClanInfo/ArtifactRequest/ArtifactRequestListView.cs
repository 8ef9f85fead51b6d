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
        /// new list is not longer; a longer list replaces Items and rebuilds the sizing.
        /// </summary>
        public override void InitializeList(List<ArtifactRequestItem> data)
        {
            if (Items.Count == 0)
            {
                base.InitializeList(data);
                return;
            }

            if (data.Count <= Items.Count)
            {
                // Requests with no matching RequestId in Items are dropped in this branch.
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
            ItemPrefab = HeroesAssetManager.Instance.GetAsset<ArtifactRequestItemView>("UI/View/Clans/ArtifactRequestItemView.prefab");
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
