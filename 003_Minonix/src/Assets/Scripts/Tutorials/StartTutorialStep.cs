/*
 * Step that waits, frame by frame, until no GUI views are open before it completes. Run only arms
 * _isActive and sets the block screen. Update then polls the view manager each frame, dropping the
 * block while any view is open and restoring it when none are. With no views open, a world-map
 * tutorial completes at once; any other also waits for the scene loader to be hidden and the map
 * screen to be active.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scene;
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
    public class StartTutorialStep : BaseTutorialStep
    {
        [SerializeField]
        private bool _worldMapTutorial;

        [SerializeField]
        private bool _isNeedBlockScrteen = true;

        /// <summary>
        /// Set by Run and cleared by CompleteStep, so Update completes the step at most once per
        /// Run.
        /// </summary>
        private bool _isActive;
        private MapScreenView _mapScreen;

        [Inject]
        public INavigationService NavigationService { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        public override void Run(Action action = null)
        {
            _isActive = true;
            TutorialBackground.SetBlockScreen(_isNeedBlockScrteen);
        }

        private void Update()
        {
            if (!_isActive)
            {
                return;
            }

            // A view opened after the block was restored lowers it again on the next frame, so the
            // two branches can alternate.
            if (ViewManager.GetCountViews() == 0)
            {
                TutorialBackground.SetBlockScreen(_isNeedBlockScrteen);
                if (_worldMapTutorial)
                {
                    CompleteStep();
                }
                else
                {
                    // Both conditions are checked every frame until both hold.
                    if (!MonoSingleton<SceneLoader>.Instance.IsVisible && IsMapScreenEnabled)
                    {
                        CompleteStep();
                    }
                }
            }
            else
            {
                TutorialBackground.SetBlockScreen(false);
            }
        }

        private void CompleteStep()
        {
            _isActive = false;
            // Closes any remaining views, forces the block and collider on, then signals
            // completion.
            ViewManager.CloseAllViews(true);
            TutorialBackground.SetBlockScreen(true);
            RaiseCompletedEvent(true);
        }

        private bool IsMapScreenEnabled
        {
            get
            {
                if (_mapScreen == null)
                {
                    _mapScreen = NavigationService.GetScreen<MapScreenView>();
                }

                // A null result counts as enabled and is not cached, so the lookup repeats each
                // frame until a screen is found.
                return _mapScreen == null || _mapScreen.isActiveAndEnabled;
            }
        }
    }
}
