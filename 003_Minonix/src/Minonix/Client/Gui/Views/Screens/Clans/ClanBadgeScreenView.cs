/*
 * Screen for building a clan badge from a shield, an icon and an icon color, used both for a new
 * badge and for changing an existing one. OnApplyModel takes the starting badge and a callback,
 * and the pickers then drive a preview BadgeView. In change mode, CheckChanges slides a paid
 * change button in or out depending on whether the preview differs from the original. Each exit
 * path ends in GoBack, which hands either the edited or the original badge to the callback.
 * Handlers are attached in Awake and removed in OnDestroy.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Network;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Services;
using Minonix.Client.Common.Models;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClanBadgeScreenView : SubView<ClanBadgeScreenModel>
    {
        [SerializeField]
        [UsedImplicitly]
        private BadgeImagePicker _shieldImagePicker;

        [SerializeField]
        [UsedImplicitly]
        private BadgeImagePicker _iconImagePicker;

        [SerializeField]
        [UsedImplicitly]
        private IconColorPicker _iconColorPicker;

        [SerializeField]
        [UsedImplicitly]
        private Transform _badgeViewContainer;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _randomizeButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _createButton;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _changeButton;

        [SerializeField]
        [UsedImplicitly]
        private Text _changeButtonCost;

        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _backButton;

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IBadgeFactory BadgeFactory { get; set; }

        [Inject]
        public IServerStatistics ServerStatistics { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public IClanService ClanService { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        private BadgeView _badgeView;
        /// <summary>
        /// Badge passed in by the model, kept so Back and a failed change can return it and so
        /// CheckChanges can compare against it.
        /// </summary>
        private Badge _originalBadge;
        private Action<Badge> _goBackAction;
        private bool _isChangeBadge;
        /// <summary>
        /// Captured in Start and restored before each slide-in, so every slide-in tween starts from
        /// the same place.
        /// </summary>
        private Vector3 _changeBtnStartPosition;

        protected override void OnApplyModel(ClanBadgeScreenModel model)
        {
            base.OnApplyModel(model);
            _goBackAction = model.GoBackAction;
            _isChangeBadge = model.ChangeBadge;

            // The preview is created once with a random badge and reused on later model applies.
            if (_badgeView == null)
            {
                _badgeView = BadgeFactory.GetBadgeView(BadgeFactory.GetRandomBadge());
                _badgeView.transform.SetParent(_badgeViewContainer, false);
                _badgeView.transform.localPosition = Vector3.zero;
            }

            // Create is offered only when making a new badge; in change mode the change button
            // appears through CheckChanges instead.
            _createButton.gameObject.SetActive(!_isChangeBadge);

            _originalBadge = model.Badge;
            // The preview gets a new Badge built from the model's three parts, so edits made
            // through the preview are not made on the model's badge object.
            var badge = new Badge(model.Badge.Shield, model.Badge.Icon, model.Badge.IconColor);
            _badgeView.Init(badge);

            // The pickers are set to the original values so they match the preview.
            _shieldImagePicker.SelectImage(_originalBadge.Shield);
            _iconImagePicker.SelectImage(_originalBadge.Icon);
            _iconColorPicker.SelectColor(_originalBadge.IconColor);

        }

        protected override void Awake()
        {
            base.Awake();
            // Each picker gets a sprite folder; the shield uses one fixed glow image, and the
            // icons use a glow folder.
            _shieldImagePicker.Init("ClanBadges/Shields/", null, "ClanBadges/Glow/glow_shield.png");
            _iconImagePicker.Init("ClanBadges/Icons/", "ClanBadges/Glow/Icons/", null);

            _shieldImagePicker.SelectionChanged += ShieldImageSelectionChangedHandler;
            _iconImagePicker.SelectionChanged += IconImageSelectionChangedHandler;
            _iconColorPicker.ColorChanged += IconColorChangedHandler;
            _randomizeButton.OnClick += RandomizeButtonClickHandler;
            _createButton.OnClick += CreateButtonClickHandler;
            _changeButton.OnClick += ChangeButtonClickHandler;
            _backButton.OnClick += BackButtonClickHandler;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _shieldImagePicker.SelectionChanged -= ShieldImageSelectionChangedHandler;
            _iconImagePicker.SelectionChanged -= IconImageSelectionChangedHandler;
            _iconColorPicker.ColorChanged -= IconColorChangedHandler;
            _randomizeButton.OnClick -= RandomizeButtonClickHandler;
            _createButton.OnClick -= CreateButtonClickHandler;
            _changeButton.OnClick -= ChangeButtonClickHandler;
            _backButton.OnClick -= BackButtonClickHandler;
        }

        protected override void Start()
        {
            base.Start();
            var cam = tk2dCamera.Instance;
            // Every Canvas, including those on inactive children, gets the tk2d screen camera.
            var cancases = GetComponentsInChildren<Canvas>(true);
            foreach (var c in cancases)
                c.worldCamera = cam.ScreenCamera;

            _changeButtonCost.text = Settings.ClanSettings.IconChangeCost.ToString();

            _changeBtnStartPosition = _changeButton.transform.position;
        }

        private void ShieldImageSelectionChangedHandler(string shieldName)
        {
            _badgeView.SetShield(shieldName);
            CheckChanges();
        }

        private void IconImageSelectionChangedHandler(string iconName)
        {
            _badgeView.SetIcon(iconName);
            CheckChanges();
        }

        /// <summary>
        /// The color is also passed to the icon picker.
        /// </summary>
        private void IconColorChangedHandler(Color color)
        {
            _badgeView.SetIconColor(color);
            _iconImagePicker.SetColor(color);
            CheckChanges();
        }

        private void CheckChanges()
        {
            // Nothing happens when creating a new badge; the change button exists only for change
            // mode.
            if(_isChangeBadge == false)
                return;
            // designChanged is true when all three parts still equal the original badge.
            var designChanged = _badgeView.Badge.Icon == _originalBadge.Icon &&
                                _badgeView.Badge.IconColor == _originalBadge.IconColor &&
                                _originalBadge.Shield == _badgeView.Badge.Shield;
            if(designChanged == false)
            {
                // The button is shown only if it was hidden: it is put back at its start and
                // tweened up from 5 units below in 0.3 s. Further edits while it is visible do
                // nothing here.
                if(_changeButton.gameObject.activeSelf == false)
                {
                    _changeButton.transform.position = _changeBtnStartPosition;
                    _changeButton.gameObject.SetActive(true);
                    Go.from(_changeButton.transform, 0.3f, new GoTweenConfig().position(Vector3.down * 5, true).setEaseType(GoEaseType.BackOut));
                    
                }
            }
            else if(_changeButton.gameObject.activeSelf)
            {
                // When the design is back to the original, the button slides 5 units down and is
                // deactivated when the tween completes.
                Go.to(_changeButton.transform, 0.3f, new GoTweenConfig().position(Vector3.down * 5, true).setEaseType(GoEaseType.BackIn).onComplete(
                        tween => _changeButton.gameObject.SetActive(false)));
            }
        }

        private void RandomizeButtonClickHandler()
        {
            RandomizeBadge();
            CheckChanges();
        }

        private void ChangeButtonClickHandler()
        {
            // Needs at least IconChangeCost gems; for example a cost of 100 with 80 gems opens the
            // not-enough-gems popup and does not contact the server.
            if(App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) < Settings.ClanSettings.IconChangeCost)
            {
                ViewManager.AddView("NotEnoughResourcesPopup",
                                    new Views.Popup.PopupVO.NotEnoughResourcesVO
                                        {
                                            Type = Views.Popup.NotEnoughResources.NotEnoughResourcesType.Gems,
                                            NotEnoughResourcesActionType = Market.BuySuccessActions.NotEnoughResourcesActionType.ChangeClanBadge
                                        });
                return;
            }
            ChangeIcon();
        }
        
        private void ChangeIcon()
        {
            // Success leaves with the edited badge, and failure leaves with the original one.
            ClanService.ChangeClanLogo(_badgeView.Badge.GetClanLogoInfo(), () => GoBack(true), () => GoBack(false));
        }

        private void CreateButtonClickHandler()
        {
            // Creation returns the edited badge with no server call from this screen.
            GoBack(true);
        }

        private void BackButtonClickHandler()
        {
            GoBack(false);
        }

        private void GoBack(bool save)
        {
            // With save set, the preview's badge is returned; otherwise the unchanged original is
            // returned.
            var badge = save ? _badgeView.Badge : _originalBadge;
            _goBackAction(badge);
        }

        private void RandomizeBadge()
        {
            // Each picker chooses at random, and the caller then runs CheckChanges.
            _shieldImagePicker.SelectRandom();
            _iconImagePicker.SelectRandom();
            _iconColorPicker.SelectRandom();
        }
    }
}
