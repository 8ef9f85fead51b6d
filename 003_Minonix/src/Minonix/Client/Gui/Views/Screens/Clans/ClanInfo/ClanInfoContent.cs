/*
 * Shows the player's own clan: its badge, title, description and member list, plus an info button
 * and a settings button. OnEnable subscribes the click handlers, shows the loader and asks
 * ClanService.GetMyClan, passing InitView as the callback. InitView reads MyClanMembers and
 * MyClanInfo from ClanModel, fills the list and the header, sets _isInited and hides the loader.
 * UpdateClanInfo runs the same request again after clearing _isInited, so each click handler does
 * nothing until fresh data has been applied. OnDisable removes the same three handlers that
 * OnEnable added.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Popup.ClanInfo;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Motor.Model.Extensions;
using Motor.Protocol.Statistics;
using Motor.Shared.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanInfo
{
    public class ClanInfoContent : View
    {
        [SerializeField]
        [UsedImplicitly]
        private Transform _badgeContainer;

        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _clanTitle;

        [SerializeField]
        [UsedImplicitly]
        private UnityEngine.UI.Text _clanDesc;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _infoButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _settingsButton;
        
        [SerializeField]
        [UsedImplicitly]
        private ClanInfoMembersList _clanInfoMembersList;
        
        [SerializeField]
        [UsedImplicitly]
        private GameObject _loaderGameObject;

        /// <summary>
        /// Badge created by the latest InitClanInfo call; it is kept so the next call can destroy
        /// it before making a new one.
        /// </summary>
        private BadgeView _badgeView;
        /// <summary>
        /// Click gate: false from the start of a request until InitView has filled the view.
        /// </summary>
        private bool _isInited;

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IBadgeFactory BadgeFactory { get; set; }

        [Inject]
        [UsedImplicitly]
        public IClanService ClanService { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public IClanModel ClanModel { get; set; }

        [Inject]
        public ClansSingnals.OpenClanSettingsViewSignal OpenClanSettingsViewSignal { get; set; }

        public void UpdateClanInfo()
        {
            // Clearing the flag first means clicks made while the new request is pending are
            // ignored.
            _isInited = false;
            _loaderGameObject.SetActive(true);
            ClanService.GetMyClan(InitView);
        }

        private void OnEnable()
        {
            _clanInfoMembersList.ItemClicked += ClanInfoMembersListOnItemClickedHandler;
            _infoButton.OnClick += InfoButtonOnClickHandler;
            _settingsButton.OnClick += SettingsButtonOnClickHandler;

            _loaderGameObject.SetActive(true);
            // If ClanService is null at this point, no request is sent and the loader stays
            // visible until a later UpdateClanInfo or OnEnable call completes.
            if (ClanService != null)
            {
                ClanService.GetMyClan(InitView);
            }
        }

        private void InitView()
        {
            // A callback that arrives after the object was deactivated leaves _isInited false and
            // the loader on; the next OnEnable requests the data again.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            _clanInfoMembersList.InitializeList(ClanModel.MyClanMembers);
            InitClanInfo(ClanModel.MyClanInfo);
            // Set only after both the list and the header are filled, so the handlers never act on
            // half-applied data.
            _isInited = true;
            _loaderGameObject.SetActive(false);
        }

        private void InitClanInfo(Motor.Protocol.Statistics.ClanInfo clanInfo)
        {
            // Every call makes a new badge view under the container; the one made before is
            // destroyed first.
            if (_badgeView != null)
            {
                Destroy(_badgeView.gameObject);
            }
            _badgeView = BadgeFactory.GetBadgeView(clanInfo.Logo);
            _badgeView.transform.SetParent(_badgeContainer, false);
            _badgeView.transform.localPosition = Vector3.zero;
            _badgeContainer.scaleTo(0.2f, new Vector3(0.8f, 0.8f, 0.8f), false);
            
            // The settings button appears only when the user has clan member info and
            // ClanRightsResolver.CanAdmin allows those rights.
            _settingsButton.gameObject.SetActive(App.UserInfo.ClanMemberInfo != null && ClanRightsResolver.CanAdmin(App.UserInfo.ClanMemberInfo.Rights));
            
            _clanTitle.text = clanInfo.Title;
            _clanDesc.text = clanInfo.Description;
        }
        
        private void ClanInfoMembersListOnItemClickedHandler(ClanInfoMemberItem clanInfoMemberItem)
        {
            if (!_isInited)
            {
                return;
            }

            // A popup opens only when the viewer's rights are not Member and the clicked member is
            // not Leader. For example, an Officer clicking a Member opens it, while anyone
            // clicking the Leader gets nothing.
            if (App.UserInfo.ClanMemberInfo.Rights != ClanRights.Member
                && clanInfoMemberItem.ClanMemberModel.Rights != ClanRights.Leader)
            {
                // Clicking one's own row never opens the popup.
                if(clanInfoMemberItem.ClanMemberModel.CharacterId == App.UserData.CharacterId)
                {
                    return;
                }
                
                ViewManager.AddView("ClanMemberInfoPopup", new ClanInfoPopupVo
                {
                    ClanMemberModel = clanInfoMemberItem.ClanMemberModel
                });
            }
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _clanInfoMembersList.ItemClicked -= ClanInfoMembersListOnItemClickedHandler;
            _infoButton.OnClick -= InfoButtonOnClickHandler;
            _settingsButton.OnClick -= SettingsButtonOnClickHandler;
        }

        private void SettingsButtonOnClickHandler()
        {
            if (!_isInited)
            {
                return;
            }
            
            OpenClanSettingsViewSignal.Dispatch(new ClanSettingsScreenModel
            {
                ClanInfo = ClanModel.MyClanInfo
            });
        }

        private void InfoButtonOnClickHandler()
        {
            if (!_isInited)
            {
                return;
            }
            
            ViewManager.AddView("ClanDeepInfoPopup", new ClanInfoPopupVo
            {
                ClanInfo = ClanModel.MyClanInfo
            });
        }
    }
}
