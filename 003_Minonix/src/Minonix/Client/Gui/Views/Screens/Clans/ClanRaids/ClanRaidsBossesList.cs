/*
 * Pooled scroll list that shows ClanBossModel entries as ClanRaidsBossItem rows.
 */
using Minonix.Client.Common.Models;
using Common.Models.Clans;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanRaids
{
    public class ClanRaidsBossesList : BaseScrollViewWithPool<ClanRaidsBossItem, ClanBossModel>
    {
    }
}
