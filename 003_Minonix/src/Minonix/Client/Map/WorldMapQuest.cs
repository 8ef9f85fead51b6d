using System;
using System.Collections.Generic;
using Minonix.Client.Core;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Map
{
    /// <summary>
    /// A quest's island on the world map (also shown by the find-it popups): a tap on a selectable
    /// island raises Selected with the quest and its special quest; marks placed on its missions
    /// raise MissionSelected when tapped.
    /// </summary>
    public class WorldMapQuest : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem _uiItem;
        [SerializeField]
        private SpriteRenderer _background;
        [SerializeField]
        private tk2dUIItem _missionMarkerPrefab;

        private bool _selectable;

        public event Action<Quest, Quest> Selected;
        public event Action<Mission> MissionSelected;

        public Quest Quest { get; private set; }

        public void Init(Quest quest, bool selectable)
        {
            Quest = quest;
            _selectable = selectable;
        }

        /// <summary>
        /// Mission coordinates are in hundredths of the island's width, from its centre (as on the
        /// campaign map).
        /// </summary>
        public void ShowMissionMarkers(List<Mission> missions)
        {
            var bounds = _background.bounds;
            var size = bounds.size.x * 100;
            foreach (var mission in missions)
            {
                var marker = Instantiate(_missionMarkerPrefab);
                marker.transform.parent = transform;
                marker.transform.position = new Vector3(
                    bounds.size.x * (mission.X / size) - bounds.size.x / 2 + bounds.center.x,
                    bounds.size.y * (mission.Y / size) - bounds.size.y / 2 + bounds.center.y,
                    transform.position.z - 0.1f);
                var selected = mission;
                marker.OnClick += () => { if (MissionSelected != null) MissionSelected(selected); };
            }
        }

        private void OnEnable()
        {
            _uiItem.OnClick += OnClick;
        }

        private void OnDisable()
        {
            _uiItem.OnClick -= OnClick;
        }

        private void OnClick()
        {
            if (_selectable && Selected != null)
            {
                Selected(Quest, App.Instance.Settings.CampaignSettings.GetSpecialQuestForCurentQuestId(Quest.Id));
            }
        }
    }
}
