/*
 * Mediator for the quest find-it page. When the view reports a campaign and a quest, it looks up
 * that quest's data in the campaign settings, finds the scene's MapNavigation, and asks it to
 * select the quest's island. When selection completes, the callback closes all views, hides the
 * network loading indicator and goes back one navigation step.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInQuest
{
    public sealed class FindInQuestMediator
        : Mediator
    {
        [UsedImplicitly]
        [Inject]
        public FindInQuestView View { get; private set; }
        
        [UsedImplicitly]
        [Inject]
        public INavigationService NavigationService { get; private set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; private set; }

        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; private set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.QuestSelectedSignal.AddListener(OnMissionSelected);
        }

        public override void OnRemove()
        {
            View.QuestSelectedSignal.RemoveListener(OnMissionSelected);
            base.OnRemove();
        }

        private void OnMissionSelected(Motor.Model.Campaign campaign, Motor.Model.Quest quest)
        {
            var selectedQuest = Settings.CampaignSettings.GetQuestData(campaign.Id, quest.Id);

            // FindObjectOfType searches the loaded scene, so a MapNavigation object must exist
            // there when a quest is picked.
            MapNavigation map = Object.FindObjectOfType<MapNavigation>();
            // The close, hide and go-back steps run only after SelectIsland calls the callback,
            // not right after the call.
            map.SelectIsland(selectedQuest, false, () =>
            {
                ViewManager.CloseAllViews();
                NetworkLoading.Hide();
                NavigationService.GoBack();
            });
        }
    }
}
