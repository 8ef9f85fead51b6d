/*
 * Guides the player through evolving a unit on the upgrade/evolve screen as a chain of one-shot
 * event handlers. Run marks the evolve screen as being in the tutorial and waits for the screen
 * view to initialise. The step then waits for the evolve button to appear, highlights it with an
 * arrow, and on the first click records progress for the EvolveUnit group and locks the back
 * button. Completion is raised once the evolve screen reports the evolution finished. Each handler
 * unsubscribes itself, so each stage runs once per Run.
 */
namespace Assets.Scripts.Tutorials.EvolveUnit
{
    using System;
    using Minonix.Client.Gui.Views.Screens;
    using Minonix.Client.Map;
    using Minonix.Client.Scripts.Core.Services;
    using Minonix.Utils.Logger;
    using JetBrains.Annotations;
    using UnityEngine;
    using Minonix.Client.Gui.Config;
    using Minonix.Client.Dialogues;
    using Minonix.Client.Core;

    public class EvolveUnitStep : BaseTutorialStep
    {
        [SerializeField]
        private UpgradeEvolveScreenView _upgradeEvolveScreenView;

        [SerializeField]
        private EvolveScreen _evolveScreen;

        [SerializeField]
        private Transform[] _evolveContent;

        [SerializeField]
        private UpgradeEvolveButton _evolveButton;

        [SerializeField]
        private Transform _evovleBtnPointer;

        [UsedImplicitly, Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        [UsedImplicitly, Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public ISettings Settings { get; set; }

        public override void Run(Action action = null)
        {
            this._evolveScreen.IsTutorialNow = true;
            // If the view is already initialised its OnInit event will not fire again, so the
            // handler is called directly.
            if (this._upgradeEvolveScreenView.Inited)
            {
                this.OnInitedEvolve();
                return;
            }

            this._upgradeEvolveScreenView.OnInit += this.OnInitedEvolve;
        }

        private void OnInitedEvolve()
        {
            this._upgradeEvolveScreenView.OnInit -= this.OnInitedEvolve;
            // Both later stages are hooked here, once the view is ready, so their events are only
            // listened to on an initialised screen.
            this._evolveScreen.OnEvolveCompleteAction += this.OnEvolveCompleteAction;
            this._evolveButton.OnShowBtnAction += this.OnFirstShow;
            DialoguePlayer.PlayNextFrame();
        }

        private void OnFirstShow()
        {
            this._evolveButton.OnShowBtnAction -= this.OnFirstShow;
            this._evolveButton.OnClick += this.OnEvolveClickHAndler;
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, 0f, true);
            this.TutorialBackground.AddArrow(this._evovleBtnPointer.position, Vector3.zero, Vector2.zero);
            // The button goes through AddObjToTopWB and the content through AddObjToTop, so both
            // are placed above the tutorial background.
            this.TutorialBackground.AddObjToTopWB(new[] { this._evolveButton.transform });
            this.TutorialBackground.AddObjToTop(this._evolveContent, false);
            this.TutorialBackground.Show(0.2f);
        }

        private void OnEvolveClickHAndler()
        {
            this._evolveButton.OnClick -= this.OnEvolveClickHAndler;
            this.TutorialBackground.Hide(0.5f, true);
            // Progress is sent to the proxy when the button is clicked, before the evolution
            // itself completes.
            this.TutorialProxy.UpdateTutorial(TutorialGroup.EvolveUnit);
            this.TutorialBackground.Collider.enabled = true;
            // The back button stays disabled until OnEvolveCompleteAction re-enables it, so the
            // screen cannot be left through it while the evolution runs.
            this._upgradeEvolveScreenView.BackButton.enabled = false;
            this._evolveScreen.IsTutorialNow = false;
            // The next dialogue is played only in the callback, after the window has moved to the
            // bottom with a -5 shift.
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -5f, true, () => {
                DialoguePlayer.PlayNextFrame();
            });
        }

        private void OnEvolveCompleteAction()
        {
            this._evolveScreen.OnEvolveCompleteAction -= this.OnEvolveCompleteAction;
            this._upgradeEvolveScreenView.BackButton.enabled = true;
            DialoguePlayer.PlayNextFrame();
            this.RaiseCompletedEvent(true);
        }
    }
}
