/*
 * Pooled scroll list that shows ClanMemberModel entries as ClanInfoMemberItem rows.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanInfo
{
    public class ClanInfoMembersList : BaseScrollViewWithPool<ClanInfoMemberItem, ClanMemberModel>
    {
    }
}
