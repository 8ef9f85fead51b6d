/*
 * Shows a scrolling list of clan entries built from a sequence of ClanInfo. Init stores the data
 * and fills the list at once if the object is active; otherwise OnEnable fills it the next time
 * the object is shown. Filling runs as a coroutine that creates five items per frame. Each item is
 * given its clan info, the badge factory, and the clan's status from the injected clan model. The
 * _inited and _filled flags decide whether enabling the object must start a new fill.
 */
#region using

using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Protocol.Statistics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace Minonix.Client.Gui.Views
{
    public class ClansListView : BaseScrollView<ClanItem>
    {
        [Inject]
        public IBadgeFactory BadgeFactory { get; set; }

        [Inject]
        public IClanModel ClanModel { get; set; }

        private IEnumerable<ClanInfo> _clansInfo;
        private bool _inited;
        private bool _filled;

        /// <summary>
        /// Stopping coroutines first ends any fill still running for earlier data. Resetting
        /// _filled makes the new data get filled, either now or on the next OnEnable.
        /// </summary>
        public void Init(IEnumerable<ClanInfo> clansInfo)
        {
            StopAllCoroutines();

            _clansInfo = clansInfo;
            _inited = true;
            _filled = false;

            // While inactive, a coroutine can't be started, so the fill waits for OnEnable.
            if (gameObject.activeInHierarchy) Fill();
        }

        protected override void Awake()
        {
            base.Awake();

            ItemPrefab = HeroesAssetManager.Instance.GetAsset<ClanItem>("DefaultResources/Prefabs/UI/ClanItem.prefab");
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // This also resumes after an interrupted fill. Unity stops coroutines when the object
            // is deactivated, which leaves _filled false, and Fill clears the list before
            // rebuilding it.
            if (_inited && !_filled) Fill();
        }

        private void Fill()
        {
            // The list is cleared and any running fill is stopped before a new fill starts, so two
            // fills never add items at the same time.
            Clear(true);
            StopAllCoroutines();

            StartCoroutine(FillAsync());
        }

        private IEnumerator FillAsync()
        {
            var count = 0;
            if (_clansInfo != null)
            {
                foreach (var clanInfo in _clansInfo)
                {
                    var item = CreateItemInstance();
                    item.Init(clanInfo, BadgeFactory, ClanModel.ClanStatus(clanInfo.Id));
                    AddItem(item);

                    count++;
                    // The coroutine yields after every fifth item. For example, 12 clans are added
                    // as 5, then 5, then 2 over three frames.
                    if (count >= 5)
                    {
                        count = 0;
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            // This is set only when the loop finishes, so an interrupted fill is redone on the
            // next enable.
            _filled = true;
        }
    }
}
