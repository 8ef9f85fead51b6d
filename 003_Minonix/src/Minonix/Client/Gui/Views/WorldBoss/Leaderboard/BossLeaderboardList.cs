/*
 * Pooled scroll list that shows either the top players or the reward tiers, choosing the row
 * prefab for each mode. Both prefabs are loaded in Awake. The list is filled at once when the
 * object is active; otherwise InitializeTop's fill waits for OnEnable.
 */
using System.Linq;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.WorldBoss.Leaderboard
{
    public class BossLeaderboardList : BaseScrollViewWithPool<BossLeaderboardItem, ILeaderboardVo>
    {
        private TopPlayersItem _topPlayersItemPrefab;
        private RewardsItem _rewardsItemPrefab;

        private bool _inited;
        private bool _filled;
        private ILeaderboardVo[] _dataList;

        public void InitializeTop(ILeaderboardVo[] dataList)
        {
            _dataList = dataList;
            ItemPrefab = _topPlayersItemPrefab;
            _inited = true;
            _filled = false;
            // An inactive list skips the fill here; _inited true with _filled false makes OnEnable
            // fill it later.
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        /// <summary>
        /// Sets only the data and prefab and leaves the flags unchanged, so OnEnable's deferred
        /// fill follows the state InitializeTop last set.
        /// </summary>
        public void InitializeRewards(ILeaderboardVo[] dataList)
        {
            _dataList = dataList;
            ItemPrefab = _rewardsItemPrefab;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        public void Fill()
        {
            // Clears the existing rows first, so calling Fill again replaces the rows instead of
            // adding to them.
            Clear(true);
            InitializeList(_dataList.ToList());
            _filled = true;
        }

        protected override void Awake()
        {
            base.Awake();
            _topPlayersItemPrefab = HeroesAssetManager.Instance.GetAsset<TopPlayersItem>("UI/View/WorldBoss/TopPlayersItem.prefab");
            _rewardsItemPrefab = HeroesAssetManager.Instance.GetAsset<RewardsItem>("UI/View/WorldBoss/RewardsItem.prefab");
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_inited && !_filled)
            {
                Fill();
            }
        }
    }
}
