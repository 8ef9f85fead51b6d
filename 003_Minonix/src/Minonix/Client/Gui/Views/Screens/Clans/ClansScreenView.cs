/*
 * Shows the clans screen with a join tab and a create tab. Applying a model selects a tab and
 * refreshes both subscreens. The create subscreen gets the model's badge, or a random one when
 * none is set, plus the flag for resetting earlier input. Selecting a clan in the join subscreen
 * opens a clan info popup for that clan.
 */
#region using

using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ClanBadges;
using Minonix.Client.Gui.Views.Popup.ClanInfo;
using JetBrains.Annotations;
using Motor.Protocol.Statistics;
using UnityEngine;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClansScreenView : SubView<ClansScreenViewModel>
    {
        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public IBadgeFactory BadgeFactory { get; set; }

        [UsedImplicitly, SerializeField]
        private tk2dUIToggleButtonGroup _toggleButtonGroup;

        [UsedImplicitly, SerializeField]
        private JoinClanSubscreenView _joinClanSubscreenView;

        [UsedImplicitly, SerializeField]
        private CreateClanSubscreenView _createClanSubscreenView;

        protected override void OnApplyModel(ClansScreenViewModel model)
        {
            base.OnApplyModel(model);

            // Only Join selects index 0. Every other tab type selects index 1.
            if (model.ClanScreenTabType == ClanScreenTabType.Join)
            {
                _toggleButtonGroup.SelectedIndex = 0;
            }
            else
            {
                _toggleButtonGroup.SelectedIndex = 1;
            }

            // Both subscreens are refreshed on every apply, whichever tab is selected.
            _joinClanSubscreenView.OnApplyModel();

            // With no badge carried in the model, the create tab starts with a randomly generated
            // badge.
            if (model.ClanBadge == null)
            {
                _createClanSubscreenView.OnApplyModel(BadgeFactory.GetRandomBadge(), model.ResetPrevInput);
            }
            else
            {
                _createClanSubscreenView.OnApplyModel(model.ClanBadge, model.ResetPrevInput);
            }
        }

        protected override void Start()
        {
            base.Start();

            // All child canvases, inactive ones included, render through the tk2d screen camera.
            var tk2dCam = tk2dCamera.Instance;
            var canvases = GetComponentsInChildren<Canvas>(true);
            foreach (var canvas in canvases)
            {
                canvas.worldCamera = tk2dCam.ScreenCamera;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // The listener is added in Awake and removed in OnDestroy, so it lives as long as the
            // view.
            _joinClanSubscreenView.SelectClanSignal.AddListener(OnClanClick);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _joinClanSubscreenView.SelectClanSignal.RemoveListener(OnClanClick);
        }

        private void OnClanClick(global::Motor.Protocol.Statistics.ClanInfo clanInfo)
        {
            ViewManager.AddView(nameof(ClanInfoPopup), new ClanInfoPopupVo
            {
                ClanInfo = clanInfo
            });
        }
    }

    /// <summary>
    /// Tells the clans screen which tab to show, which badge the create tab should use, and whether
    /// earlier input should be reset.
    /// </summary>
    public class ClansScreenViewModel
    {
        public ClanScreenTabType ClanScreenTabType { get; set; }
        public Badge ClanBadge { get; set; }
        public bool ResetPrevInput { get; set; }
    }
}
