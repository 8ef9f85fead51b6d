/*
 * Fills the clan detail popup from Data.ClanInfo: badge, texts, entry type and a member count
 * against the configured maximum. It shows the leave and settings buttons according to the user's
 * clan rights. Leaving goes through a yes/no popup that shares _closePopupSignal, so this popup
 * can close that dialog. OnLeaveClanSignal closes both popups once the leave has happened. Button
 * and signal handlers are attached in OnEnable and removed in OnDisable.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Popup.YesNo;
using Minonix.Client.Gui.Views.Screens.Clans;
using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Motor.Model.Extensions;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.ClanInfo
{
    public class ClanDeepInfoPopup : HeroesPopup<ClanInfoPopupVo>
    {
        [UnityEngine.SerializeField] private Transform _badgeContainer;
        [UnityEngine.SerializeField] private Text _clanName;
        [UnityEngine.SerializeField] private Text _clanDesc;
        [UnityEngine.SerializeField] private Text _clanRank;
        [UnityEngine.SerializeField] private Text _clanLevel;
        [UnityEngine.SerializeField] private Text _clanType;
        [UnityEngine.SerializeField] private Text _clanMembers;
        [UnityEngine.SerializeField] private Text _clanTag;
        [UnityEngine.SerializeField] private tk2dUIItem _settingsBtn;
        [UnityEngine.SerializeField] private tk2dUIItem _leaveBtn;
        [UnityEngine.SerializeField] private tk2dUIItem _infoBtn;
        private BadgeView _badgeView;

        /// <summary>
        /// Handed to the yes/no popup, so dispatching it closes that dialog from here.
        /// </summary>
        private Signal _closePopupSignal = new Signal();

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public IClanService ClanService { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IBadgeFactory BadgeFactory { get; set; }

        [Inject]
        public OnLeaveClanSignal OnLeaveClanSignal { get; set; }

        [Inject]
        public OpenClanSettingsViewSignal OpenClanSettingsViewSignal { get; set; }

        protected override void Init()
        {
            // A reopened popup destroys the old badge first, so badges do not pile up in the
            // container.
            if (_badgeView != null)
            {
                Destroy(_badgeView.gameObject);
            }
            _badgeView = BadgeFactory.GetBadgeView(Data.ClanInfo.Logo);
            _badgeView.transform.SetParent(_badgeContainer, false);
            _badgeView.transform.localPosition = Vector3.zero;
            // The container is scaled, not the badge, so each new badge inherits the 0.8 scale.
            _badgeContainer.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            _clanName.text = Data.ClanInfo.Title;
            _clanDesc.text = Data.ClanInfo.Description;
            _clanRank.text = Data.ClanInfo.Rank.ToString();
            _clanLevel.text = Data.ClanInfo.MinEntryLevel.ToString();

            // An entry type not listed here leaves the previous text in place.
            switch (Data.ClanInfo.EntryType)
            {
                case Motor.Shared.Enums.ClanEntry.Closed:
                    _clanType.text = LocalizedTextKey.ClosedClanEntryType.GetTextValue();
                    break;
                case Motor.Shared.Enums.ClanEntry.Opened:
                    _clanType.text = LocalizedTextKey.OpenedClanEntryType.GetTextValue();
                    break;
                case Motor.Shared.Enums.ClanEntry.ByRequest:
                    _clanType.text = LocalizedTextKey.ByRequestClanEntryType.GetTextValue();
                    break;
            }

            // For example, 12 members with a maximum of 30 shows "12/30".
            _clanMembers.text = Data.ClanInfo.MembersCount + "/" + Settings.ClanSettings.MaxMembersNumber;
            _clanTag.text = Data.ClanInfo.Tag.ToString();
            // Leave is offered only to clan members whose rights are anything other than Officer.
            _leaveBtn.gameObject.SetActive(App.UserInfo.ClanMemberInfo != null &&
                                           App.UserInfo.ClanMemberInfo.Rights != Motor.Shared.Enums.ClanRights.Officer);

            if (App.UserInfo.ClanMemberInfo != null)
            {
                // Settings appear only for members whose rights pass CanAdmin. Non-members never
                // see them.
                _settingsBtn.gameObject.SetActive(App.UserInfo.ClanMemberInfo.Rights.CanAdmin());
            }
            else
            {
                _settingsBtn.gameObject.SetActive(false);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _infoBtn.OnClick += InfoBtnOnClickHandler;
            _settingsBtn.OnClick += SettingsBtnOnClickHandler;
            _leaveBtn.OnClick += LeaveBtnOnClickHandler;

            OnLeaveClanSignal.AddListener(OnLeaveClanListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _infoBtn.OnClick -= InfoBtnOnClickHandler;
            _settingsBtn.OnClick -= SettingsBtnOnClickHandler;
            _leaveBtn.OnClick -= LeaveBtnOnClickHandler;

            OnLeaveClanSignal.RemoveListener(OnLeaveClanListener);
        }

        private void LeaveBtnOnClickHandler()
        {
            // In this dialog the No answer leaves the clan and the Yes answer only closes the
            // dialog.
            var yesNoPopupVo = new YesNoPopupVo()
            {
                YesNoPopupType = YesNoPopupType.LeaveClan,
                OnNoAction = LeaveClanAction,
                OnYesAction = StayInClanAction,
                ClosePopupSignal = _closePopupSignal
            };

            ViewManager.AddViewToCurrent("YesNoPopup", yesNoPopupVo);
        }

        private void LeaveClanAction()
        {
            // The popups are not closed here. They close when OnLeaveClanSignal arrives.
            ClanService.LeaveClan();
        }

        private void StayInClanAction()
        {
            _closePopupSignal.Dispatch();
        }

        private void OnLeaveClanListener()
        {
            // Closes the yes/no dialog before closing this popup.
            _closePopupSignal.Dispatch();
            Close();
        }

        private void SettingsBtnOnClickHandler()
        {
            // The popup closes before the settings view is requested, with the clan info passed
            // along.
            Close();
            OpenClanSettingsViewSignal.Dispatch(new ClanSettingsScreenModel()
            {
                ClanInfo = Data.ClanInfo
            });
        }

        private void InfoBtnOnClickHandler()
        {
            Close();
        }
    }
}
