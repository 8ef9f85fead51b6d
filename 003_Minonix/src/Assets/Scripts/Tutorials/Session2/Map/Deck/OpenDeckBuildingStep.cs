/*
 * Plays a dialogue loaded from Resources and guides the player to press the deck button. The
 * button stays disabled until the background's show animation ends; then OnShowDeckBtnAction
 * enables it and listens for one click. DeckBtnOnClick and OnChampionSelect are virtual, so
 * subclasses can change what follows the click.
 */
using System;
using Minonix.Client.Dialogues;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
    public class OpenDeckBuildingStep : BaseTutorialStep
    {
        [SerializeField] protected tk2dUIItem _openDeckButton;
        [SerializeField] protected DialoguePlayer.WindowNpcPosition _windowNpcPosition;
        [SerializeField] protected float _windowNpcShift;
        /// <summary>
        /// Resources path of the dialogue asset that Run plays; it can be changed in the inspector.
        /// </summary>
        [SerializeField] private string _dialoguePath = "Dialogues/02_03";

        public override void Run(Action action = null)
        {
            var dialogue = Resources.Load<Dialogue>(_dialoguePath);
            DialoguePlayer.SetWindowModePosition(_windowNpcPosition, _windowNpcShift);
            DialoguePlayer.Play(dialogue);
            // Frame advance is off; the next frame is played only from OnChampionSelect.
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.BackgroundEnabled = false;

            _openDeckButton.enabled = false;
            TutorialBackground.AddArrow(_openDeckButton.transform.position);
            TutorialBackground.AddObjToTop(new[] { _openDeckButton.transform }, true);
            TutorialBackground.Show(0.3f, OnShowDeckBtnAction);
        }

        protected void OnShowDeckBtnAction()
        {
            _openDeckButton.enabled = true;
            _openDeckButton.OnClick += DeckBtnOnClick;
        }

        protected virtual void DeckBtnOnClick()
        {
            _openDeckButton.OnClick -= DeckBtnOnClick;
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -3f);
            // Completion waits for the fade to finish, through the OnChampionSelect callback.
            TutorialBackground.Hide(0.4f, false, OnChampionSelect);
        }

        protected virtual void OnChampionSelect()
        {
            DialoguePlayer.PlayNextFrame();
            RaiseCompletedEvent(true);
        }
    }
}
