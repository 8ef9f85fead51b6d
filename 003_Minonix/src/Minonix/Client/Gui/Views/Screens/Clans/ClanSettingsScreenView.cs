/*
 * Edits the settings of the player's own clan: description, entry type, minimum entry level and
 * badge. OnApplyModel fills the controls from the model, preferring a badge chosen on the badge
 * screen over the stored logo. Save sends the settings to the clan service. On success it copies
 * them into the model's ClanInfo and returns to the clan info screen. Changing the badge leaves
 * this screen and returns through OpenClanSettingsViewSignal with a new model. The dismiss button
 * shows only for a leader while no clan boss is under attack. A clan boss start or the dismiss
 * popup hides it, along with the other buttons.
 */
#region using

using Core.Services.Domain;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Widgets.Pickers;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using SmartLocalization;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClanSettingsScreenView : SubView<ClanSettingsScreenModel>
    {
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public IClanService ClanService { get; private set; }

        [Inject]
        public IClanModel ClanModel { get; set; }

        [Inject]
        public ClansSingnals.StartClanBossClanSignal StartClanBossClanSignal { get; set; }

        [Inject]
        public ClansSingnals.OpenMyClanInfoViewSignal OpenMyClanInfoViewSignal { get; set; }

        [Inject]
        public ClansSingnals.OpenBadgeViewSignal OpenBadgeViewSignal { get; set; }

        [Inject]
        public ClansSingnals.OpenClanSettingsViewSignal OpenClanSettingsViewSignal { get; set; }

        [Inject]
        public IBadgeFactory BadgeFactory { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly, SerializeField]
        private Text _clanName;

        [UsedImplicitly, SerializeField]
        private Transform _badgeViewContainer;

        [UsedImplicitly, SerializeField]
        private tk2dUIItem _changeBadgeButton;

        [UsedImplicitly, SerializeField]
        private InputField _clanDescription;

        [UsedImplicitly, SerializeField]
        private TextPicker _entryPicker;

        [UsedImplicitly, SerializeField]
        private TextPicker _minLvlPicker;

        [UsedImplicitly, SerializeField]
        private tk2dUIItem _saveButton;
        
        [UsedImplicitly, SerializeField]
        private tk2dUIItem _dismissButton;

        [UsedImplicitly, SerializeField]
        private tk2dUIItem _backButton;

        /// <summary>
        /// This order is the mapping between picker index and entry type. OnApplyModel and
        /// SaveButtonClickHandler both index into it, so changing it changes the meaning of the
        /// index.
        /// </summary>
        private readonly ClanEntry[] _entryTypes = new[] { ClanEntry.Opened, ClanEntry.Closed, ClanEntry.ByRequest };

        private ClanSettingsScreenModel _model;
        private BadgeView _badgeView;

        protected override void OnApplyModel(ClanSettingsScreenModel model)
        {
            base.OnApplyModel(model);

            // Dismissing is offered only to the leader, and only while no one is attacking the
            // active clan boss.
            var rightIsOk = App.UserInfo.ClanMemberInfo.Rights == ClanRights.Leader && ClanModel.ActiveClanBossInfo.AttackingCharacterId == ObjectId.Empty;
            _dismissButton.gameObject.SetActive(rightIsOk);

            _model = model;

            _clanName.text = model.ClanInfo.Title;
            _clanDescription.text = model.ClanInfo.Description;

            // A badge set on the model comes from the badge screen's callback. Without one, the
            // badge is built from the clan's saved logo.
            var badge = model.Badge ?? model.ClanInfo.Logo.GetBadge();

            // The badge view is created and parented on the first apply, then reinitialised on
            // later ones, so repeated applies don't stack views.
            if (_badgeView == null)
            {
                _badgeView = BadgeFactory.GetBadgeView(badge);
                _badgeView.transform.SetParent(_badgeViewContainer, false);
                _badgeView.transform.localPosition = Vector3.zero;
            }
            else
            {
                _badgeView.Init(badge);
            }

            // Each entry type is shown as the localized text for
            // "window_clans_createTab_entryPicker_" plus the enum name, or as the key name when no
            // text exists.
            var entryTypesStr = new string[_entryTypes.Length];
            for (var i = 0; i < entryTypesStr.Length; i++)
            {
                entryTypesStr[i] = LanguageManager.Instance.GetTextValueOrKeyname("window_clans_createTab_entryPicker_" + _entryTypes[i]);
            }
            _entryPicker.Init(entryTypesStr);
            _entryPicker.SelectedIndex = Array.IndexOf(_entryTypes, model.ClanInfo.EntryType);

            var userLvl = App.UserInfo.Progress.LevelInfo.Level;
            var clanMinLvl = model.ClanInfo.MinEntryLevel;
            // The picker lists levels from 1 up to the higher of the player level and the current
            // minimum, so the saved value is always selectable. For example, player level 12 with
            // minimum 15 lists "1" to "15" and selects index 14.
            var avalaibleLevelsCount = Mathf.Max(userLvl, clanMinLvl);
            var lvls = Enumerable.Range(1, avalaibleLevelsCount).Select(lvl => lvl.ToString()).ToArray();
            _minLvlPicker.Init(lvls);
            _minLvlPicker.SelectedIndex = clanMinLvl - 1;
        }

        protected override void Start()
        {
            base.Start();

            // The description input is capped at the length set in the clan settings.
            _clanDescription.characterLimit = App.Settings.ClanSettings.DescriptionMaxLength;

            _changeBadgeButton.OnClick += ChangeBadgeButtonClickHandler;
            _backButton.OnClick += BackButtonClickHandler;
            _saveButton.OnClick += SaveButtonClickHandler;
            _dismissButton.OnClick += DismissButtonClickHandler;

            StartClanBossClanSignal.AddListener(OnStartClanBossListener);

            // Every child canvas, inactive ones included, is pointed at the tk2d screen camera.
            var tk2dCam = tk2dCamera.Instance;
            var canvases = GetComponentsInChildren<Canvas>(true);
            foreach (var canvas in canvases)
            {
                canvas.worldCamera = tk2dCam.ScreenCamera;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            StartClanBossClanSignal.RemoveListener(OnStartClanBossListener);

            _changeBadgeButton.OnClick -= ChangeBadgeButtonClickHandler;
            _backButton.OnClick -= BackButtonClickHandler;
            _saveButton.OnClick -= SaveButtonClickHandler;
            _dismissButton.OnClick -= DismissButtonClickHandler;
        }

        /// <summary>
        /// A boss fight that starts while this screen is open hides the dismiss button, matching
        /// the check in OnApplyModel.
        /// </summary>
        private void OnStartClanBossListener(int i)
        {
            _dismissButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// The badge screen gets the current badge. Its callback reopens this screen with the
        /// chosen badge and the same ClanInfo. OnApplyModel then reloads the description and
        /// pickers from ClanInfo, so unsaved edits in those fields are replaced.
        /// </summary>
        private void ChangeBadgeButtonClickHandler()
        {
            OpenBadgeViewSignal.Dispatch(new ClanBadgeScreenModel(_badgeView.Badge, delegate (Badge badge)
            {
                OpenClanSettingsViewSignal.Dispatch(new ClanSettingsScreenModel
                {
                    Badge = badge,
                    ClanInfo = _model.ClanInfo,
                });
            }, true));
        }

        private void BackButtonClickHandler()
        {
            OpenMyClanInfoViewSignal.Dispatch();
        }

        /// <summary>
        /// The level is stored as picker index plus one, the reverse of OnApplyModel.
        /// </summary>
        private void SaveButtonClickHandler()
        {
            var clanSettings = new ClanSettings
            {
                Description = _clanDescription.text,
                EntryType = _entryTypes[_entryPicker.SelectedIndex],
                MinEntryLevel = _minLvlPicker.SelectedIndex + 1,
                Logo = _badgeView.Badge.GetClanLogoInfo()
            };

            // On success, the fields are written into the model's ClanInfo object that this screen
            // was given.
            ClanService.UpdateClan(clanSettings, () =>
            {
                _model.ClanInfo.Description = clanSettings.Description;
                _model.ClanInfo.Logo = clanSettings.Logo;
                _model.ClanInfo.EntryType = clanSettings.EntryType;
                _model.ClanInfo.MinEntryLevel = clanSettings.MinEntryLevel;
                _model.Badge = null; // Used to reset badge to be up to date with MyClan info screen.
                OpenMyClanInfoViewSignal.Dispatch();
            }, (UpdateClanFail.FailedReason fail) =>
            {
                // On failure, only a warning is logged and the screen stays open with its edits.
                LogService.Warning(this, Minonix.Core.Logger.LogType.Clans, "Couldn't update clan info: {0}", fail);
            });
        }

        /// <summary>
        /// Back, save and dismiss are hidden while the popup is open and come back when it closes.
        /// </summary>
        private void DismissButtonClickHandler()
        {
            var abstractView = ViewManager.AddViewToCurrent("DismissClanPopup", new DismissClanPopupViewModel(_model.ClanInfo));
            abstractView.OnCloseView += OnHideDismissPopup;

            EnableButtons(false);
        }

        /// <summary>
        /// All three buttons are re-enabled on close, including dismiss, without rechecking the
        /// leader and boss conditions.
        /// </summary>
        private void OnHideDismissPopup(Services.AbstractView abstractView)
        {
            EnableButtons(true);
        }

        private void EnableButtons(bool enable)
        {
            _backButton.gameObject.SetActive(enable);
            _saveButton.gameObject.SetActive(enable);
            _dismissButton.gameObject.SetActive(enable);
        }
    }
}
