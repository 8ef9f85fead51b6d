/*
 * Walks the player through one spin of the first obelisk in the list and then back out of the
 * obelisk screen. Run highlights that obelisk's spin button; after the background shows, the step
 * listens for the spin click and for the spin start, which wires up the stop button. The spin
 * click records the obelisk tutorial and subscribes to the draw-result view's show, start-close
 * and hide events. These bring the NPC back, fade the background and finally highlight the back
 * button. Pressing back finishes the dialogue, and completion with false is raised from the
 * dialogue's end event.
 */
using System;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;

namespace Assets.Scripts.Tutorials.Session2.Map.Obelisks
{
    using Minonix.Client.Dialogues;
    using UnityEngine;

    public class ObeliskStep : BaseTutorialStep
    {
        /// <summary>
        /// Every stage uses Items[0] of its obelisk list, so that list must hold at least one item
        /// when Run starts.
        /// </summary>
        [SerializeField] private ObelisksScreenView _obelisksScreenView;
        [SerializeField] private tk2dUIItem _backButton;

        [UsedImplicitly]
        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        public override void Run(Action action = null)
        {
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, 0f);
            DialoguePlayer.PlayNextFrame();
            TutorialBackground.Collider.enabled = true;

            // The back button stays disabled until OnDrawResultHide turns it on.
            _backButton.enabled = false;
            TutorialBackground.AddArrow(_obelisksScreenView.ObelisksListView.Items[0].SpinButton.transform.position);
            TutorialBackground.AddObjToTop(new[] { _obelisksScreenView.ObelisksListView.Items[0].SpinButton.transform }, true);
            TutorialBackground.Show(0.3f, OnShowSpinButtonAction);
        }

        private void OnShowSpinButtonAction()
        {
            // Both hooks are attached only after the highlight has finished showing.
            _obelisksScreenView.ObelisksListView.Items[0].SpinButton.OnClick += OnSpinClick;
            _obelisksScreenView.ObelisksListView.Items[0].OnStartSpinAction += OnStartSpinAction;
        }

        private void OnStartSpinAction()
        {
            _obelisksScreenView.ObelisksListView.Items[0].OnStartSpinAction -= OnStartSpinAction;
            // The stop button is wired only once the spin has started.
            _obelisksScreenView.ObelisksListView.Items[0].StopButton.OnClick += OnStopClick;
        }

        private void OnSpinClick()
        {
            _obelisksScreenView.ObelisksListView.Items[0].SpinButton.OnClick -= OnSpinClick;
            // Progress is recorded at the spin click, before any result is shown.
            TutorialProxy.UpdateTutorial(TutorialGroup.Obelisk);
            TutorialBackground.Hide(0.1f, true);
            DialoguePlayer.HideNpc();

            // The result view's events drive the tutorial only after this spin click has
            // subscribed them.
            _obelisksScreenView.DrawResultView.OnShow += DrawResultViewOnOnShow;
            _obelisksScreenView.DrawResultView.OnHide += OnDrawResultHide;
            _obelisksScreenView.DrawResultView.OnStartCloseView += OnStartCloseView;
        }

        private void OnStopClick()
        {
            _obelisksScreenView.ObelisksListView.Items[0].StopButton.OnClick -= OnStopClick;
            TutorialBackground.Hide(0.3f, true);
            DialoguePlayer.HideNpc();
        }

        private void OnStartCloseView()
        {
            _obelisksScreenView.DrawResultView.OnStartCloseView -= OnStartCloseView;
            TutorialBackground.Collider.enabled = true;
            TutorialBackground.Hide(0.3f, false);
            DialoguePlayer.HideNpc();
        }

        private void DrawResultViewOnOnShow()
        {
            _obelisksScreenView.DrawResultView.OnShow -= DrawResultViewOnOnShow;
            // The collider stays off while the result is shown; OnStartCloseView and
            // OnDrawResultHide turn it back on.
            TutorialBackground.Collider.enabled = false;
            DialoguePlayer.PlayNextFrame();
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -4f, false);
            DialoguePlayer.ShowNpc();
        }

        private void OnDrawResultHide()
        {
            _obelisksScreenView.DrawResultView.OnHide -= OnDrawResultHide;
            TutorialBackground.Collider.enabled = true;
            _backButton.enabled = true;
            TutorialBackground.AddArrow(_backButton.transform.position);
            TutorialBackground.AddObjToTop(new[] { _backButton.transform }, true);
            TutorialBackground.Show(0.2f, OnShowBackButtonAction);
        }

        private void OnShowBackButtonAction()
        {
            _backButton.OnClick += BackButtonOnClick;
        }

        private void BackButtonOnClick()
        {
            _backButton.OnClick -= BackButtonOnClick;
            TutorialBackground.Hide(0.3f, true);
            // Subscribes before calling FinishDialogue, so completion follows the dialogue's end
            // event.
            DialoguePlayer.onEnd += DialoguePlayerOnEnd;
            DialoguePlayer.FinishDialogue();
        }

        private void DialoguePlayerOnEnd(DialoguePlayer dialoguePlayer)
        {
            DialoguePlayer.onEnd -= DialoguePlayerOnEnd;
            // Completes with false, whereas the other steps here pass true.
            RaiseCompletedEvent(false);
        }
    }
}
