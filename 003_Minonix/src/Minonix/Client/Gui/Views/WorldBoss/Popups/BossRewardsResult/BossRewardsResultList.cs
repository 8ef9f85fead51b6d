/*
 * Pooled scroll list of damage breakdown rows. All behavior comes from BaseScrollViewWithPool.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult
{
    using Widgets.tk2d.ScrollView;

    public class BossRewardsResultList : BaseScrollViewWithPool<BossRewardsResultItem, BossRewardsResultValue>
    {
    }
}
