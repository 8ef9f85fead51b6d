/*
 * Scroll view item showing clan members' damage against a boss in a fixed set of slots, plus three
 * buttons. Each button opens the reward info popup for the high, medium or low reward level of
 * that boss. Init fills slots in list order; slots past the list's end get null and show their
 * empty state, and members past the slot count are not shown. Button handlers live only between
 * OnEnable and OnDisable.
 */
using System.Collections.Generic;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    public class ClanBossDamageInfo : BaseScrollViewItem
    {
        [SerializeField]
        private ClanBossDamageInfoItem[] _clanBossDamageInfoItem;

        [SerializeField]
        private tk2dUIItem _highRewardBtn;
        [SerializeField]
        private tk2dUIItem _middleRewardBtn;
        [SerializeField]
        private tk2dUIItem _lowRewardBtn;

        /// <summary>
        /// Set by Init and sent with each reward popup; it stays 0 if a button is clicked before
        /// Init.
        /// </summary>
        private int _clanBossId;

        public void Init(List<ClanBossDamageMemberModel> usersList, int clanBossId)
        {
            _clanBossId = clanBossId;
            // With 5 slots and 3 members, slots 0–2 show members and slots 3–4 show empty.
            for (int i = 0; i < _clanBossDamageInfoItem.Length; i++)
            {
                if (i < usersList.Count)
                {
                    _clanBossDamageInfoItem[i].Init(usersList[i]);
                }
                else
                {
                    _clanBossDamageInfoItem[i].Init(null);
                }
            }
        }

        private void OnEnable()
        {
            _highRewardBtn.OnClick += HighRewardBtnOnClick;
            _middleRewardBtn.OnClick += MiddleRewardBtnOnClick;
            _lowRewardBtn.OnClick += LowRewardBtnOnClick;
        }

        private void OnDisable()
        {
            _highRewardBtn.OnClick -= HighRewardBtnOnClick;
            _middleRewardBtn.OnClick -= MiddleRewardBtnOnClick;
            _lowRewardBtn.OnClick -= LowRewardBtnOnClick;
        }

    	private void LowRewardBtnOnClick()
        {
            ViewManager.Instance.AddViewToCurrent("ClanBossRewardInfoPopup", new ClanBossRewardInfoPopupVo { ClanBossRewardLevel = ClanBossRewardLevel.Low, BossId = _clanBossId});
        }

        private void MiddleRewardBtnOnClick()
        {
            ViewManager.Instance.AddViewToCurrent("ClanBossRewardInfoPopup", new ClanBossRewardInfoPopupVo { ClanBossRewardLevel = ClanBossRewardLevel.Medium, BossId = _clanBossId });
        }

        private void HighRewardBtnOnClick()
        {
            ViewManager.Instance.AddViewToCurrent("ClanBossRewardInfoPopup", new ClanBossRewardInfoPopupVo { ClanBossRewardLevel = ClanBossRewardLevel.High, BossId = _clanBossId });
        }
    }
}
