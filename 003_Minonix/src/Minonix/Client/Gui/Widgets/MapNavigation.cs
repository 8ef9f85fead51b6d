using System;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Map;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
    /// <summary>
    /// The campaign map's island: lays out the markers of a quest's missions over the island
    /// background, fits the camera to it and reports the island with IslandInitializedSignal. An
    /// island selected elsewhere (world map, find-it popups, special quest badge) wins over the one
    /// the map screen asks for the next time it opens.
    /// </summary>
    public class MapNavigation : global::Scripts.Common.View
    {
        [SerializeField]
        private OrthoCameraController _camera;
        [SerializeField]
        private Island _island;
        [SerializeField]
        private QuestMarker _questMarkerPrefab;
        [SerializeField]
        private SpecialQuestMarker _specialQuestMarkerPrefab;

        private Markers _markers;
        private QuestData _selectedQuest;

        [Inject]
        public IslandInitializedSignal IslandInitializedSignal { get; set; }

        public void InitIsland(QuestData questData, Action onComplete)
        {
            var quest = _selectedQuest ?? questData;
            _selectedQuest = null;
            LoadIsland(quest, false, onComplete);
        }

        public void SelectIsland(QuestData questData, bool moveOnSpecialQuest, Action onComplete)
        {
            _selectedQuest = questData;
            LoadIsland(questData, moveOnSpecialQuest, onComplete);
        }

        public QuestMarker GetMarker(int index)
        {
            return _markers.GetMarker(index);
        }

        protected override void OnDisable()
        {
            _selectedQuest = null;
            base.OnDisable();
        }

        private void LoadIsland(QuestData questData, bool moveOnSpecialQuest, Action onComplete)
        {
            _island.CampaignId = questData.Campaign.Id;
            _island.QuestId = questData.Quest.Id;
            // The island shown is the one whose reward its last marker opens (OpenIslandRewardPopupCommand).
            Minonix.Client.Core.MapInfo.CurrentQuestId = questData.Quest.Id;

            var bounds = _island.Background.bounds;
            _camera.SetViewZone(bounds.center, bounds.size);
            if (_markers == null)
            {
                _markers = new Markers(_camera, _questMarkerPrefab, _specialQuestMarkerPrefab, _island.gameObject);
            }
            _markers.Init(questData, bounds.max, bounds.min, bounds.size.x, moveOnSpecialQuest);

            IslandInitializedSignal.Dispatch(questData.Quest.Id);
            if (onComplete != null) onComplete();
        }
    }
}
