/*
 * Builds the player's league list from prefabs, one row per entry, with a divider wherever an
 * entry carries a spliter type. Init stores the data and fills at once if the object is active;
 * otherwise OnEnable fills it on the next activation, and _filled stops repeat fills. While
 * filling, the first row of each run between dividers gets a background sized to that run.
 */
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public class MyLeagueListView : BaseScrollView<LeaderboardItemView>
    {
        [SerializeField]
        private LeaderboardItem _leaderboardItemPrefab;

        [SerializeField]
        private LeaderboardSpliter _leaderboardSpliterPrefab;

        private ILeaderboardVo[] _leaderboardList;
        private bool _inited;
        private bool _filled;

        /// <summary>
        /// Resets _filled so new data is always drawn, now or on the next enable.
        /// </summary>
        public void Init(ILeaderboardVo[] leaderboardList)
        {
            _leaderboardList = leaderboardList;
            _inited = true;
            _filled = false;

            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_inited && !_filled)
            {
                Fill();
            }
        }

        private void Fill()
        {
            // Existing items are cleared first, so a refill does not add rows on top of the old
            // ones.
            Clear(true);
            FillAsync();
        }

        private void FillAsync()
        {
            // prevSpliterId holds the index of the first row after the latest divider, and
            // itemsCount the rows in that run plus one. For row, row, divider, row: Items[0] gets
            // TopPadding plus height times 3, and Items[3] gets TopPadding plus height times 2.
            int prevSpliterId = 0;
            int itemsCount = 1;

            for (int i = 0; i < _leaderboardList.Length; i++)
            {
                var pvpLeaderboardVo = _leaderboardList[i] as PvpLeaderboardVo;

                if (pvpLeaderboardVo.LeagueSpliterType != LeagueSpliterType.None)
                {
                    var leaderboardSpliter = CreateItemInstace<LeaderboardSpliter>();
                    leaderboardSpliter.Initialize(pvpLeaderboardVo);
                    
                    AddItem(leaderboardSpliter);

                    // Row height comes from the collider of the run's first item.
                    var size = Items[prevSpliterId].GetComponent<Collider>().bounds.size.y;
                    
                    var bgSize = TopPadding + size * itemsCount;
                    Items[prevSpliterId].SetBgLength(bgSize);
                    // The next run begins with the entry after this divider.
                    prevSpliterId = i + 1;
                    itemsCount = 1;

                }
                else
                {
                    var leaderboardItem = CreateItemInstace<LeaderboardItem>();
                    leaderboardItem.Initialize(pvpLeaderboardVo);

                    AddItem(leaderboardItem);
                    itemsCount++;
                }

                // The last entry closes the final run, which has no divider after it.
                if (i+1 == _leaderboardList.Length)
                {
                    // Skipped when the list ends with a divider, since no item exists after it.
                    if (prevSpliterId < Items.Length)
                    {
                        var size = Items[prevSpliterId].GetComponent<Collider>().bounds.size.y;
                    
                        var bgSize = TopPadding + size * itemsCount;
                        Items[prevSpliterId].SetBgLength(bgSize);
                    }
                }
            }

            _filled = true;
        }

        /// <summary>
        /// Picks the prefab by the requested type; any other LeaderboardItemView type returns null.
        /// </summary>
        private T CreateItemInstace<T> () where T : LeaderboardItemView
        {
            T itemInstance = null;

            if (typeof (T) == typeof (LeaderboardItem))
            {
                itemInstance = Instantiate(_leaderboardItemPrefab) as T;
            }
            else if (typeof (T) == typeof (LeaderboardSpliter))
            {
                itemInstance = Instantiate(_leaderboardSpliterPrefab) as T;
            }
            return itemInstance;
        }
    }
}
