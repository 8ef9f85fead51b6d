/*
 * Scrolling list that builds one mailbox row per MailBoxVo, choosing the row prefab by message
 * type. Init stores the list and builds it right away when the object is active in the hierarchy.
 * Otherwise the _inited/_filled flags make OnEnable build it later. Every row gets the same
 * OnItemClickSignal, so one listener receives the clicked row's index. Awake loads the four
 * prefabs, and building rows depends on it having run first.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Protocol.Messages;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    public class MailBoxList : BaseScrollView<BaseMailBoxItem>
    {
        /// <summary>
        /// Shared by every row that CreateItemInstance makes.
        /// </summary>
        public Signal<int> OnItemClickSignal = new Signal<int>();
        private MailBoxItem _mailBoxItemPrefab;
        private MailBoxClanArtifactResponce _mailBoxClanArtifactResponcePrefab;
        private MailBoxClanRequest _mailBoxClanRequestPrefab;
        private MailBoxNewClanLeader _mailBoxNewClanLeader;

        private List<MailBoxVo> _mailList;
        private bool _inited;
        private bool _filled;

        [Inject]
        public IBadgeFactory BadgeFactory { get; set; } 

        [Inject]
        public IClanModel ClanModel { get; set; }

        public bool HasActiveItems
        {
            // True while at least one row has not been sent; an empty list gives false.
            get { return Items.Any(t => !t.IsSended); }
        }

        /// <summary>
        /// Keeps a reference to the passed list, not a copy. Resetting _filled makes a later
        /// OnEnable rebuild the rows for this new list even if an older list was already shown.
        /// </summary>
        public void Init(List<MailBoxVo> leaderboardList)
        {
            _mailList = leaderboardList;
            _inited = true;
            _filled = false;

            if (gameObject.activeInHierarchy)
                Fill();
        }

        protected override void Awake()
        {
            base.Awake();
            _mailBoxItemPrefab = HeroesAssetManager.Instance.GetAsset<MailBoxItem>("DefaultResources/Prefabs/UI/MailBoxItem.prefab");
            _mailBoxClanArtifactResponcePrefab = HeroesAssetManager.Instance.GetAsset<MailBoxClanArtifactResponce>("DefaultResources/Prefabs/UI/MailBoxClanArtifactResponce.prefab");
            _mailBoxClanRequestPrefab = HeroesAssetManager.Instance.GetAsset<MailBoxClanRequest>("DefaultResources/Prefabs/UI/MailBoxClanRequest.prefab");
            _mailBoxNewClanLeader = HeroesAssetManager.Instance.GetAsset<MailBoxNewClanLeader>("DefaultResources/Prefabs/UI/MailBoxNewClanLeader.prefab");
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (_inited && !_filled)
                Fill();
        }

        private void Fill()
        {
            // Clears the existing rows first, so filling again replaces them rather than adding
            // duplicates.
            Clear(true);
            FillAsync();
        }

        /// <summary>
        /// Builds every row in one loop and then marks the list filled.
        /// </summary>
        private void FillAsync()
        {

            for (int i = 0; i < _mailList.Count; i++)
            {
                BaseMailBoxItem item;

                // ArtifactResponce, ClanRequest and NewClanLeader get their own row types; every
                // other type becomes a MailBoxItem.
                if(_mailList[i].Type == MailBoxType.ArtifactResponce)
                {
                    item = CreateItemInstance<MailBoxClanArtifactResponce>();

                    ((MailBoxClanArtifactResponce)item).Init(ClanModel.MyClanInfo != null ? ClanModel.MyClanInfo.Logo : null, BadgeFactory);
                }
                else if(_mailList[i].Type == MailBoxType.ClanRequest)
                {
                    item = CreateItemInstance<MailBoxClanRequest>();
                }
                else if(_mailList[i].Type == MailBoxType.NewClanLeader)
                {
                    item = CreateItemInstance<MailBoxNewClanLeader>();

                    ((MailBoxNewClanLeader)item).Init(ClanModel.MyClanInfo != null ? ClanModel.MyClanInfo.Logo : null, BadgeFactory);
                }
                else
                {
                    item = CreateItemInstance<MailBoxItem>();
                }

                // Initialize runs after the instance is created and its click signal is set, and
                // before AddItem puts it in the view.
                item.Initialize(_mailList[i]);
                AddItem(item);
            }

            _filled = true;
        }

        /// <summary>
        /// Instantiates the prefab that matches T and connects it to OnItemClickSignal. For any T
        /// other than the four mailbox row types it returns null.
        /// </summary>
        private T CreateItemInstance<T>() where T : BaseMailBoxItem
        {
            T itemPrefab = null;

            if (typeof(T) == typeof(MailBoxItem))
            {
                itemPrefab = Instantiate(_mailBoxItemPrefab) as T;
            }
            else if (typeof(T) == typeof(MailBoxClanRequest))
            {
                itemPrefab = Instantiate(_mailBoxClanRequestPrefab) as T;
            }
            else if (typeof(T) == typeof(MailBoxClanArtifactResponce))
            {
                itemPrefab = Instantiate(_mailBoxClanArtifactResponcePrefab) as T;
            }
            else if(typeof(T) == typeof(MailBoxNewClanLeader))
            {
                itemPrefab = Instantiate(_mailBoxNewClanLeader) as T;
            }

            if (itemPrefab != null)
            {
                itemPrefab.OnClickItem = OnItemClickSignal;
            }

            return itemPrefab;
        }
    }
}
