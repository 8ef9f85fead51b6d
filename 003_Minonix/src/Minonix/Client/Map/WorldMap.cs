using System;
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Gui.Widgets.Carousel;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Map
{
    /// <summary>
    /// World map screen: a page per campaign (in the campaigns' order) with its quest islands.
    /// Selecting an island goes back to the map screen on that island and then raises
    /// OnIslandLoadCompleteAction. A newly opened island is shown on its page once.
    /// </summary>
    public class WorldMap : ScreenBase
    {
        [SerializeField]
        private CarouselView _carousel;
        [SerializeField]
        private WorldMapCampaign[] _campaigns;
        [SerializeField]
        private MapNavigation _mapNavigation;

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        public event Action OnIslandLoadCompleteAction;

        public override string GetTitle()
        {
            return "WORLD_MAP";
        }

        public override void OnLoad(Action onComplete = null)
        {
            var order = Settings.CampaignSettings.CampaignsOrder;
            for (int i = 0; i < _campaigns.Length && i < order.Count; i++)
            {
                _campaigns[i].Init(Settings.CampaignSettings.GetCampaignById(order[i]), App.UserInfo.CampaignProgress.OpenedQuests);
            }

            var pageQuestId = MapInfo.NewIslandId != 0 ? MapInfo.NewIslandId : App.UserInfo.CampaignProgress.GetLastOpenQuestId(false);
            MapInfo.NewIslandId = 0;
            SetPage(Settings.CampaignSettings.GetCampaignByQuestId(pageQuestId).Id, false);
            base.OnLoad(onComplete);
        }

        public void SetPage(int campaignId, bool animated)
        {
            _carousel.SetPage(Array.FindIndex(_campaigns, c => c.Campaign != null && c.Campaign.Id == campaignId), animated);
        }

        public WorldMapCampaign GetCampaign(int index)
        {
            return _campaigns[index];
        }

        public WorldMapCampaign GetCampaignById(int campaignId)
        {
            return _campaigns.First(c => c.Campaign != null && c.Campaign.Id == campaignId);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            foreach (var quest in _campaigns.SelectMany(c => c.Quests))
            {
                quest.Selected += OnQuestSelected;
            }
        }

        protected override void OnDisable()
        {
            foreach (var quest in _campaigns.SelectMany(c => c.Quests))
            {
                quest.Selected -= OnQuestSelected;
            }
            base.OnDisable();
        }

        private void OnQuestSelected(Quest quest, Quest specialQuest)
        {
            _mapNavigation.SelectIsland(Settings.CampaignSettings.GetQuestData(quest.Id), false, () =>
            {
                NavigationService.Navigate(NavigationService.GetScreen<MapScreenView>());
                if (OnIslandLoadCompleteAction != null) OnIslandLoadCompleteAction();
            });
        }
    }
}
