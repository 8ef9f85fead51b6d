/*
 * Shows a clan boss damage list as a single scroll-view item that receives the whole member list
 * at once. Init stores the data and fills at once if the object is active in the hierarchy;
 * otherwise OnEnable fills on the next activation. _filled stops a repeat fill when the object is
 * disabled and re-enabled without a new Init.
 */
using System.Collections.Generic;
using Minonix.Client.Gui.Views.Screens.Clans.Popup;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    public class ClanBossDamageInfoList : BaseScrollView<ClanBossDamageInfo>
    {
        /// <summary>
        /// Set by Init; OnEnable fills only after data has arrived.
        /// </summary>
        private bool _inited;
        private bool _filled;
        private List<ClanBossDamageMemberModel> _usersList;
        private int _clanBossId;

        public void Init(List<ClanBossDamageMemberModel> usersList, int clanBossId)
        {
            _inited = true;
            _filled = false;
            _usersList = usersList;
            _clanBossId = clanBossId;
            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Fills only once per Init, so toggling the popup does not rebuild the item.
            if (_inited && !_filled)
            {
                Fill();
            }
        }

        private void Fill()
        {
            // Removes any earlier item first, so a second Init replaces the list instead of
            // stacking a second item.
            Clear(true);
            FillAsync();
        }

        private void FillAsync()
        {
            var item = CreateItemInstance();
            item.Init(_usersList, _clanBossId);
            AddItem(item);
            item.Transform.localPosition = Vector3.zero;

            _filled = true;
        }
    }
}
