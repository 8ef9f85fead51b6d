/*
 * Find-it page that builds the quest map for the model's campaign and quest, places it under this
 * view, and relays mission clicks on that map through MissionSelectedSignal. The signal is created
 * in Awake, and the map's MissionSelected event is forwarded to it.
 */
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInMission
{
    public sealed class FindInMissionView
        : FindInView<FindElementInMission>
    {
        public Signal<Mission> MissionSelectedSignal { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            MissionSelectedSignal = new Signal<Mission>();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            var questMap = Factory.GetQuest(Model.Campaign, Model.Quest);
            questMap.transform.parent = transform;
            // The map is parented first and then given a fixed local offset, so the offset is
            // measured relative to this view.
            questMap.transform.localPosition = new Vector3(-2.25f, -0.4f, -0.5f);
            questMap.Init(Model.Quest, false);

            // Mission markers are shown only for an unlocked element; the MissionSelected handler
            // is attached in either case.
            if (!Model.Locked)
                questMap.ShowMissionMarkers(Model.Missions);

            questMap.MissionSelected += OnMissionSelected;
        }

        private void OnMissionSelected(Mission mission)
        {
            MissionSelectedSignal.Dispatch(mission);
        }
    }
}
