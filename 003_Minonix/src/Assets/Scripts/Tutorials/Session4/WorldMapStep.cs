/*
 * Plays a dialogue on the world map and waits for the player to select one quest, chosen by
 * campaign and quest id. Run stops swiping in the islands carousel, enables the background
 * collider and fetches the world map screen. It then either highlights the quest or, when skipping
 * is allowed and the map is not active, completes at once. ShowIsland and QuestOnSelected share
 * _quest: the first hooks its Selected event, and the second unhooks it, hides the NPC and
 * background, and restores swiping before completing.
 */
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets.Carousel;
using Minonix.Client.Map;
using Motor.Model;
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session4
{
    public class WorldMapStep : BaseTutorialStep
    {
        [SerializeField]
        private CarouselView _islandsCarouselView;

        [SerializeField]
        private WorldMap _worldMap;

        [SerializeField]
        private int _campId;

        [SerializeField]
        private int _questId;

        [SerializeField]
        private bool _canSkip;

        [SerializeField]
        private string _dialogueId;

        private WorldMapQuest _quest;
        private const string DialoguePath = "Dialogues/";

        public override void Run(Action action = null)
        {
            TutorialBackground.Collider.enabled = true;
            _islandsCarouselView.AllowSwipeScrolling = false;
            // The asset path is the prefix plus the serialized id; for example, id "W1" loads
            // "Dialogues/W1" from Resources.
            var dialogue = Resources.Load<Dialogue>(DialoguePath + _dialogueId);
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -3, true);
            DialoguePlayer.Play(dialogue, true, false);
            DialoguePlayer.BackgroundEnabled = false;
            DialoguePlayer.NextFrameButtonEnabled = false;

            // Replaces any inspector-assigned _worldMap with the screen the navigation service
            // returns.
            _worldMap = NavigationService.Instance.GetScreen<WorldMap>();

            // On the skip path swiping is turned back on here, because QuestOnSelected never runs
            // to restore it.
            if (_canSkip)
            {
                if (!_worldMap.isActiveAndEnabled)
                {
                    _islandsCarouselView.AllowSwipeScrolling = true;
                    RaiseCompletedEvent(true);
                }
                else
                {
                    ShowIsland();
                }
            }
            else
            {
                // Without skipping, the map is navigated to first so that the quest can be
                // highlighted on it.
                if (!_worldMap.isActiveAndEnabled)
                {
                    NavigationService.Instance.Navigate(_worldMap);
                }

                ShowIsland();
            }
        }

        private void ShowIsland()
        {
            _quest = _worldMap.GetCampaign(_campId).GetQuest(_questId);
            // The finger is aimed at the quest's world position, with zero end point and zero
            // offset.
            TutorialBackground.AddArrow(_quest.transform.position, Vector3.zero, Vector2.zero);
            TutorialBackground.AddObjToTop(new[] { _quest.transform }, false);
            TutorialBackground.Show(0.3f, null);
            _quest.Selected += QuestOnSelected;
        }

        private void QuestOnSelected(Quest quest, Quest specialQuest)
        {
            _quest.Selected -= QuestOnSelected;
            DialoguePlayer.HideNpc(true, true);
            TutorialBackground.Collider.enabled = false;
            TutorialBackground.Hide(0.2f, true, null);
            _islandsCarouselView.AllowSwipeScrolling = true;
            RaiseCompletedEvent(true);
        }
    }
}
