/*
 * Mediator that connects the lost-battle popup to the app. OnRegister caches the campaign battle
 * settings and subscribes to the popup's init event and its three click signals, and OnRemove
 * undoes each subscription. On popup init it scales the view once for narrow screens and passes
 * the mission's energy cost to the content. Clicks close the popup, except try-again outside
 * debug. They then become game events dispatched through CheckLevelUpSignal, or an app restart in
 * mission-test mode.
 */
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common;
using Minonix.Client.Core;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using Minonix.Client.Sounds;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose
{
    public class LooseBattleMediator : Mediator
    {
        [Inject]
        public LooseBattlePopup View
        {
            get; set;
        }

        [UsedImplicitly]
        [Inject]
        public IApp App
        {
            get; set;
        }
        
        [UsedImplicitly]
        [Inject]
        public ISettings Settings
        {
            get; set;
        }

        [UsedImplicitly]
        [Inject]
        public CheckLevelUpSignal CheckLevelUpSignal
        {
            get; set;
        }

        private CampaignBattleSettings _battleSettings;
        private bool _isScaled;

        public override void OnRegister()
        {
            base.OnRegister();

            // Null when the current battle is not a campaign battle; the energy cost then falls
            // back to 0.
            _battleSettings = App.BattleSettings as CampaignBattleSettings;

            View.OnPopupInit += ViewOnPopupInit;
            
            View.OnContinueClick.AddListener(OnContinueClick);
            View.OnTryAgainClick.AddListener(OnTryAgainClick);
            View.OnRevengeClick.AddListener(OnRevengeClick);
        }
        
        public override void OnRemove()
        {
            View.OnPopupInit -= ViewOnPopupInit;
            View.OnContinueClick.RemoveListener(OnContinueClick);
            View.OnTryAgainClick.RemoveListener(OnTryAgainClick);
            View.OnRevengeClick.RemoveListener(OnRevengeClick);

            base.OnRemove();
        }

        private void ViewOnPopupInit()
        {
            ScaleViewSize();
            View.InitData(_battleSettings != null ? Settings.CampaignSettings.Missions[_battleSettings.CurrentMission.MissionId].EnergyCost : 0);
        }

        private void ScaleViewSize()
        {
            if (!_isScaled)
            {
                _isScaled = true;
                var camera = FindObjectOfType<Camera>();
                // Example: MinAspect 1.5 on a 4:3 camera (aspect 1.333) gives a factor of 1.125;
                // screens at or above MinAspect keep a factor of 1.
                var aspectScale = Settings.MinAspect > camera.aspect ? Settings.MinAspect / camera.aspect : 1;
                View.transform.localScale *= aspectScale;
                // The popup copies this scale onto its content panel after OnPopupInit returns.
                View.ScaleProp = View.Animation.transform.localScale;
            }
        }

        private void OnTryAgainClick()
        {
            // Debug popups only close; outside debug the popup stays open while the restart is
            // requested.
            if (View.Data.IsDebug)
            {
                View.Close();
                return;
            }

            if (App.Mode == AppMode.MissionTest)
            {
                App.Restart();
            }
            else
            {
                CheckLevelUpSignal.Dispatch(GameEvent.RestartMission);
            }
        }

        private void OnContinueClick(BattleEndContentType battleEndContentType)
        {
            View.Close();

            if (View.Data.IsDebug)
            {
                return;
            }

            // Content types without a case here dispatch nothing beyond closing the popup.
            switch (battleEndContentType)
            {
                case BattleEndContentType.PvpLoose:
                    CheckLevelUpSignal.Dispatch(GameEvent.PvpBattleEnd);
                    break;
                case BattleEndContentType.PveLoose:
                    CheckLevelUpSignal.Dispatch(GameEvent.PveBattleEnd);
                    break;
                case BattleEndContentType.PveLooseImproveDeck:
                    CheckLevelUpSignal.Dispatch(GameEvent.ImproveDeck);
                    break;
            }
        }

        private void OnRevengeClick()
        {
            View.Close();

            if (View.Data.IsDebug)
            {
                return;
            }

            CheckLevelUpSignal.Dispatch(GameEvent.PvpRevenge);
        }
    }
}
