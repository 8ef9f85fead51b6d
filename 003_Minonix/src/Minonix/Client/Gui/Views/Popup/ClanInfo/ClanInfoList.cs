/*
 * Shows clan members in a pooled scroll view. The first call runs the base initialization. Later
 * calls swap in the new member list and refresh the size, item data and graphics instead of
 * initializing again.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.Popup.ClanInfo
{
    public class ClanInfoList : BaseScrollViewWithPool<ClanInfoPopupMemberItem, ClanMemberModel>
    {
        public override void InitializeList(List<ClanMemberModel> data)
        {
            // Null Items means the list has never been initialized.
            if (Items == null)
            {
                base.InitializeList(data);
            }
            else
            {
                // The data must be replaced before InitializeSize, since the size is recomputed
                // after the swap.
                Items = data;
                InitializeSize();
                UpdateItemsData();
                UpdateListGraphics();
            }
        }
    }
}
