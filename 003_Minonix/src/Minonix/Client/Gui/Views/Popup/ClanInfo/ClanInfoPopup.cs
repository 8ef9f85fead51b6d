/*
 * Fills a clan details popup from the ClanInfo in its ClanInfoPopupVo, decides whether the join
 * button or an explanatory banner is shown, and loads the member list asynchronously. Init writes
 * the text fields, shows the loader and asks ClanService for members; OnGetMembers fills the list
 * and hides the loader again. A join click unhooks itself and calls ClanService.JoinClan, and the
 * outcome returns through two signals. A successful request hides the button and closes the popup
 * for open clans. A failure is shown as a full clan.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using JetBrains.Annotations;
using Motor.Protocol.Statistics;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using strange.extensions.injector.api;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.ClanInfo
{
    public class ClanInfoPopup : HeroesPopup<ClanInfoPopupVo>
    {
        [Inject]
        public IApp App { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public ISettings Settings { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IClanService ClanService { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IClanModel ClanModel { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IBadgeFactory BadgeFactory { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IViewManager ViewManager { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public OnRequestJoinClanSignal OnRequestJoinClanSignal { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public OnFailJoinClanSignal OnFailJoinClanSignal { [UsedImplicitly] get; [UsedImplicitly] set; }

        [SerializeField]
        private Transform _badgeContainer;
        [SerializeField]
        private Text _clanName;
        [SerializeField]
        private Text _clanDesc;
        [SerializeField]
        private Text _clanRank;
        [SerializeField]
        private Text _clanLevel;
        [SerializeField]
        private Text _clanType;
        [SerializeField]
        private Text _clanMembers;
        [SerializeField]
        private Text _clanTag;
        [SerializeField]
        private ClanInfoList _clanInfoList;
        [SerializeField]
        private LocalizedText _btnText;
        [SerializeField]
        private tk2dUIItem _btn;
        [SerializeField]
        private GameObject _closedClanGameObject;
        [SerializeField]
        private LocalizedText _closedClanText;
        [SerializeField]
        private GameObject _loaderGameObject;

        /// <summary>
        /// Created only when the clan has a logo, so it stays null for clans without one.
        /// </summary>
        private BadgeView _badgeView;

        /// <summary>
        /// Runs with Data already set, and ends by starting an asynchronous member request whose
        /// callback is OnGetMembers.
        /// </summary>
        protected override void Init()
        {
            if (Data.ClanInfo.Logo != null)
            {
                _badgeView = BadgeFactory.GetBadgeView(Data.ClanInfo.Logo);
                _badgeView.transform.SetParent(_badgeContainer, false);
                _badgeView.transform.localPosition = Vector3.zero;
                // Scales the container rather than the badge, so the 0.8 factor applies to
                // whatever the container holds.
                _badgeContainer.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
            _clanName.text = Data.ClanInfo.Title;
            _clanDesc.text = Data.ClanInfo.Description;
            _clanRank.text = Data.ClanInfo.Rank.ToString();
            _clanLevel.text = Data.ClanInfo.MinEntryLevel.ToString();
            // An EntryType other than the three listed leaves _clanType with its previous text.
            switch (Data.ClanInfo.EntryType)
            {
                case ClanEntry.Closed:
                    _clanType.text = LocalizedTextKey.ClosedClanEntryType.GetTextValue();
                    break;
                case ClanEntry.Opened:
                    _clanType.text = LocalizedTextKey.OpenedClanEntryType.GetTextValue();
                    break;
                case ClanEntry.ByRequest:
                    _clanType.text = LocalizedTextKey.ByRequestClanEntryType.GetTextValue();
                    break;
            }
            // Shows current against configured maximum, e.g. 12 members with a maximum of 30 gives
            // "12/30".
            _clanMembers.text = $"{Data.ClanInfo.MembersCount}/{Settings.ClanSettings.MaxMembersNumber}";
            _clanTag.text = Data.ClanInfo.Tag.ToString();
            SetJoinButtonState();
            // The loader stays visible until OnGetMembers runs, so a callback that never arrives
            // leaves it on screen.
            _loaderGameObject.SetActive(true);
            ClanService.GetClanMembers(Data.ClanInfo.Id, OnGetMembers);
        }

        /// <summary>
        /// Checks run in order and the first match wins: clans locked for the user, then a closed
        /// clan, then a full clan, then too low a level, and only then a join button. For example,
        /// an open clan with 30 of 30 members shows the full banner, and a level 9 user facing
        /// MinEntryLevel 10 sees the unavailable text with 10 filled in.
        /// </summary>
        private void SetJoinButtonState()
        {
            if (App.UserInfo.IsCanUseClan)
            {
                if (Data.ClanInfo.EntryType == ClanEntry.Closed)
                {
                    _closedClanGameObject.SetActive(true);
                    _closedClanText.UpdateValue(LocalizedTextKey.ClanInfoPopupClosedClan);
                    _btn.gameObject.SetActive(false);
                }
                else if (Data.ClanInfo.MembersCount >= Settings.ClanSettings.MaxMembersNumber)
                {
                    _closedClanGameObject.SetActive(true);
                    _closedClanText.UpdateValue(LocalizedTextKey.ClanInfoPopupFullClan);
                    _btn.gameObject.SetActive(false);
                }
                else if (App.UserInfo.Progress.LevelInfo.Level < Data.ClanInfo.MinEntryLevel)
                {
                    _closedClanGameObject.SetActive(true);
                    _closedClanText.UpdateValue(LocalizedTextKey.ClanInfoPopupUnavailableClan, Data.ClanInfo.MinEntryLevel);
                    _btn.gameObject.SetActive(false);
                }
                else
                {
                    // Closed clans were handled above, so only ByRequest and Opened are expected
                    // here; any other value leaves the button and banner as they were.
                    switch (Data.ClanInfo.EntryType)
                    {
                        case ClanEntry.ByRequest:
                            _closedClanGameObject.SetActive(false);
                            _btn.gameObject.SetActive(true);
                            _btnText.UpdateValue(LocalizedTextKey.ClanInfoPopupRequestJoin);
                            break;
                        case ClanEntry.Opened:
                            _closedClanGameObject.SetActive(false);
                            _btn.gameObject.SetActive(true);
                            _btnText.UpdateValue(LocalizedTextKey.ClanInfoPopupJoinClan);
                            break;
                    }
                    // Any status the model holds for this clan id hides the button after the
                    // switch has shown it, while the banner stays hidden.
                    if (ClanModel.ClanStatus(Data.ClanInfo.Id).HasValue)
                        _btn.gameObject.SetActive(false);
                }
            }
            else
            {
                _closedClanGameObject.SetActive(true);
                _closedClanText.UpdateValue(LocalizedTextKey.ClanInfoPopupClansLocked);
                _btn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Button and signal listeners exist only while the popup is enabled; OnDisable removes the
        /// same three.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _btn.OnClick += BtnOnClickHandler;
            OnRequestJoinClanSignal.AddListener(OnRequestJoinClanListener);
            OnFailJoinClanSignal.AddListener(OnFailJoinClanListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _btn.OnClick -= BtnOnClickHandler;
            OnRequestJoinClanSignal.RemoveListener(OnRequestJoinClanListener);
            OnFailJoinClanSignal.RemoveListener(OnFailJoinClanListener);
        }

        /// <summary>
        /// For ByRequest clans the popup stays open with the button hidden, because the request
        /// still awaits an answer; only Opened clans close here.
        /// </summary>
        private void OnRequestJoinClanListener()
        {
            _btn.gameObject.SetActive(false);
            if (Data.ClanInfo.EntryType == ClanEntry.Opened)
            {
                Close();
            }
        }

        /// <summary>
        /// Any failed join is presented as a full clan: the banner switches to the full text, the
        /// counter is forced to max/max (e.g. "30/30"), and an InfoPopup explains that there is no
        /// free place.
        /// </summary>
        private void OnFailJoinClanListener()
        {
            _closedClanGameObject.SetActive(true);
            _closedClanText.UpdateValue(LocalizedTextKey.ClanInfoPopupFullClan);
            _btn.gameObject.SetActive(false);
            _clanMembers.text = $"{Settings.ClanSettings.MaxMembersNumber}/{Settings.ClanSettings.MaxMembersNumber}";
            ViewManager.AddViewToCurrent("InfoPopup", new InfoVO
            {
                Type = InfoPopupStatics.CustomText,
                Title = LocalizedTextKey.ClanNoFreePlaceTitle.GetTextValueOrKeyname(),
                Description = LocalizedTextKey.ClanNoFreePlaceDesc.GetTextValueOrKeyname()
            });
        }

        /// <summary>
        /// Removing itself first means further clicks send no more join requests until OnEnable
        /// hooks the handler again.
        /// </summary>
        private void BtnOnClickHandler()
        {
            _btn.OnClick -= BtnOnClickHandler;
            ClanService.JoinClan(Data.ClanInfo.Id, Data.ClanInfo.EntryType);
        }

        /// <summary>
        /// Items may be null before the first fill, hence the null-conditional Clear before the
        /// list is rebuilt from the fetched models.
        /// </summary>
        private void OnGetMembers(List<ClanMemberModel> clanMemberModels)
        {
            _clanInfoList.Items?.Clear();
            _clanInfoList.InitializeList(clanMemberModels);
            _loaderGameObject.SetActive(false);
        }
    }
}
