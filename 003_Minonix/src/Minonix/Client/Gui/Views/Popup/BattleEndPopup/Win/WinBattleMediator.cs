/*
 * Mediates between the win popup and the app. On popup init it scales the view once to fit narrow
 * screens and passes the PvP chest settings and the user's league id to the view. It turns the
 * continue, revenge and try-again clicks into game events sent through CheckLevelUpSignal. Debug
 * popups only close and send nothing. OnRemove undoes exactly the subscriptions made in
 * OnRegister.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win
{
    public class WinBattleMediator : Mediator
    {
        /// <summary>
        /// Guards ScaleViewSize so a second popup init does not multiply the scale again.
        /// </summary>
        private bool _isScaled;

        [UsedImplicitly]
        [Inject]
        public WinBattlePopup View { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        [UsedImplicitly]
        [Inject]
        public CheckLevelUpSignal CheckLevelUpSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.OnPopupInit += ViewOnPopupInit;
            View.OnContinueClick.AddListener(OnContinueClick);
            View.OnRevengeClick.AddListener(OnRevengeClick);
            View.OnTryAgainClick.AddListener(OnTryAgainClick);
        }

        public override void OnRemove()
        {
            View.OnPopupInit -= ViewOnPopupInit;
            View.OnContinueClick.RemoveListener(OnContinueClick);
            View.OnRevengeClick.RemoveListener(OnRevengeClick);
            View.OnTryAgainClick.RemoveListener(OnTryAgainClick);
            base.OnRemove();
        }

        private void OnTryAgainClick()
        {
            // A debug popup only closes. In the other branches the view stays open.
            if (View.Data.IsDebug)
            {
                View.Close();
                return;
            }

            // In mission-test mode the whole app restarts. Otherwise a mission restart is
            // dispatched as a game event.
            if (App.Mode == AppMode.MissionTest)
            {
                App.Restart();
            }
            else
            {
                CheckLevelUpSignal.Dispatch(GameEvent.RestartMission);
            }
        }

        private void ViewOnPopupInit()
        {
            ScaleViewSize();
            View.InitData(Settings.PvpSettings.WinsForChest, App.PvpInfo.UserLeague.Id);
        }

        private void ScaleViewSize()
        {
            if (!_isScaled)
            {
                _isScaled = true;
                // Uses the first camera found in the scene.
                var camera = Object.FindObjectOfType<Camera>();
                // The view is enlarged only when the screen is narrower than MinAspect. For
                // example, with MinAspect 1.5 and a camera aspect of 1.25, the scale is 1.2. Any
                // aspect of 1.5 or wider gives 1.
                var scale = Settings.MinAspect > camera.aspect ? Settings.MinAspect/camera.aspect : 1;
                View.transform.localScale *= scale;
                // Records the animation's scale after the view has been scaled.
                View.ScaleProp = View.Animation.transform.localScale;
            }
        }

        private void OnRevengeClick()
        {
            // The popup closes before the debug check, so debug and normal clicks both close it.
            View.Close();
            if (View.Data.IsDebug)
            {
                return;
            }

            CheckLevelUpSignal.Dispatch(GameEvent.PvpRevenge);
        }

        private void OnContinueClick(BattleEndContentType battleEndContentType)
        {
            View.Close();
            if (View.Data.IsDebug)
            {
                return;
            }

            // Only the three win content types send an event. Any other type closes the popup with
            // no dispatch.
            switch (battleEndContentType)
            {
                case BattleEndContentType.PveWin:
                    CheckLevelUpSignal.Dispatch(GameEvent.PveBattleEnd);
                    break;
                case BattleEndContentType.PvpWin:
                    CheckLevelUpSignal.Dispatch(GameEvent.PvpBattleEnd);
                    break;
                case BattleEndContentType.SpecialBattleWin:
                    CheckLevelUpSignal.Dispatch(GameEvent.SpecialMissionBattleEnd);
                    break;
            }
        }
    }
}
