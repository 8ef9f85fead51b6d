/*
 * Find-it page that builds the quest map for the model's campaign and quest under this view and
 * shows a quest button only for an unlocked element. A click on the button dispatches
 * QuestSelectedSignal with the model's campaign and quest for the mediator to handle.
 */
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Minonix.Client.Map;
using JetBrains.Annotations;
using Motor.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.FindIt.FindInQuest
{
    public sealed class FindInQuestView
        : FindInView<FindElementInQuest>
    {
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _questButton;

        public Signal<Campaign, Quest> QuestSelectedSignal { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            QuestSelectedSignal = new Signal<Campaign, Quest>();
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();

            WorldMapQuest questMap = Factory.GetQuest(Model.Campaign, Model.Quest);
            questMap.transform.parent = transform;
            // The map is parented first, so this fixed offset is relative to this view.
            questMap.transform.localPosition = new Vector3(-2.25f, -0.4f, -0.5f);
            questMap.Init(Model.Quest, false);

            // For a locked element the button is hidden, so no quest selection can be made from
            // this page.
            _questButton.gameObject.SetActive(!Model.Locked);
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            // The click handler is attached in OnEnable and detached in OnDisable, so re-enabling
            // the page never attaches it twice.
            _questButton.OnClick += OnQuestSelected;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            _questButton.OnClick -= OnQuestSelected;
        }
        
        private void OnQuestSelected()
        {
            QuestSelectedSignal.Dispatch(Model.Campaign, Model.Quest);
        }
    }
}
