/*
 * Points the player at the PvP button and finishes after it is clicked. The screen is blocked, the
 * dialogue advances, and the button is lifted with an arrow. The button stays disabled until the
 * background show finishes, then it listens for a click. The click moves the dialogue window,
 * hides the background, and after the hide it advances the dialogue and raises completion.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Scripts.Core.Services;
using UnityEngine;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
    public class OpenPvpStep : BaseTutorialStep
    {
        [SerializeField] private tk2dUIItem _pvpButton;

        public override void Run(Action action = null)
        {
            TutorialBackground.SetBlockScreen(true);

            DialoguePlayer.PlayNextFrame();
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, 0);
            DialoguePlayer.ShowNpc(true);
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.BackgroundEnabled = false;
            // Kept disabled until OnShowButton, so clicks during the 0.3s show are ignored.
            _pvpButton.enabled = false;
            TutorialBackground.AddArrow(_pvpButton.transform.position);
            TutorialBackground.AddObjToTop(new[] { _pvpButton.transform });
            TutorialBackground.Show(0.3f, OnShowButton);
        }


        private void OnShowButton()
        {
            _pvpButton.enabled = true;
            _pvpButton.OnClick += PvpBtnOnClick;
        }

        private void PvpBtnOnClick()
        {
            _pvpButton.OnClick -= PvpBtnOnClick;
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -1);
            TutorialBackground.Hide(0.4f, false, OnHide);
        }

        private void OnHide()
        {
            DialoguePlayer.PlayNextFrame();
            // The dialogue is advanced just before completion, so the next step starts on the
            // following frame.
            RaiseCompletedEvent();
        }
    }
}
