/*
 * Pooled scroll list of rewards info rows. Its item prefab is loaded from the asset manager right
 * after base Awake.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsInfo
{
    using Common;
    using Widgets.tk2d.ScrollView;

    public class BossRewardsInfoListView : BaseScrollViewWithPool<BossRewardsInfoItem, BossRewardsInfo>
    {
        protected override void Awake()
        {
            base.Awake();
            ItemPrefab = HeroesAssetManager.Instance.GetAsset<BossRewardsInfoItem>("UI/View/WorldBoss/BossRewardsInfoItem.prefab");
        }
    }
}
