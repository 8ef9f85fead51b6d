/*
 * Guides the player through the upgrade screen by highlighting its content, then the dust bar,
 * then the upgrade button, and finishes after a second press on that button. Run shows the NPC at
 * the top and, once it appears, waits for the screen view to be initialised if it is not already.
 * Two dialogue frame changes, counted by _frameCounter, move the highlight from the content to the
 * dust bar and then to the button. After the upgrade click records progress, the button's
 * hide-action and show-action events hand control back to the step. The final click moves the
 * dialogue down and raises completion.
 */
using System;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
    using Minonix.Client.Dialogues;
    using UnityEngine;

    public class UpgradeGuardianStep : BaseTutorialStep
    {
        [SerializeField] private UpgradeEvolveScreenView _upgradeEvolveScreenView;
        /// <summary>
        /// Transforms lifted above the background in the first highlight stage.
        /// </summary>
        [SerializeField] private Transform[] _upgradeContent;
        [SerializeField] private Transform _upgradeDustBar;
        [SerializeField] private UpgradeEvolveButton _upgradeButton;
        /// <summary>
        /// Arrow target for the upgrade button, kept separate from the button's own transform.
        /// </summary>
        [SerializeField] private Transform _upgradeBtnPointer;

        /// <summary>
        /// Counts dialogue frame changes since the content was highlighted; Run resets it so a
        /// rerun starts at the content stage.
        /// </summary>
        private int _frameCounter;

        [UsedImplicitly]
        [Inject]
        public ITutorialProxy TutorialProxy { get; set; }

        public override void Run(Action action = null)
        {
            _frameCounter = 0;
            DialoguePlayer.PlayNextFrame();
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Top, 0, false);
            DialoguePlayer.ShowNpc(true, true, OnShow);
        }

        private void OnShow(bool flag)
        {
            // Handles both orders: continues now if the screen view is already initialised,
            // otherwise waits for its OnInit.
            if (_upgradeEvolveScreenView.Inited)
            {
                OnInitedUpgrade();
            }
            else
            {
                _upgradeEvolveScreenView.OnInit += OnInitedUpgrade;
            }
        }

        private void OnInitedUpgrade()
        {
            // Detached on both paths, so a later OnInit cannot repeat this stage.
            _upgradeEvolveScreenView.OnInit -= OnInitedUpgrade;
            TutorialBackground.AddObjToTop(_upgradeContent, false);
            TutorialBackground.Show(0.2f);
            DialoguePlayer.NextFrameButtonEnabled = true;
            DialoguePlayer.OnFrameChanged += OnFrameChangeHandler;
        }

        private void OnFrameChangeHandler(int obj)
        {
            // Trace: the first change (counter 0) fades out and then highlights the dust bar; the
            // second (counter 1) turns advance off, detaches and fades to the upgrade button. The
            // counter rises after both checks, so one change never runs both branches.
            if (_frameCounter == 0)
            {
                TutorialBackground.Hide(0.2f, false, OnContentHide);
            }

            if (_frameCounter == 1)
            {
                DialoguePlayer.NextFrameButtonEnabled = false;
                DialoguePlayer.OnFrameChanged -= OnFrameChangeHandler;
                TutorialBackground.Hide(0.2f, false, ShowUpgradeButton);
            }

            _frameCounter++;
        }

        private void OnContentHide()
        {
            TutorialBackground.AddObjToTop(new[] { _upgradeDustBar }, false);
            TutorialBackground.Show(0.2f);
        }

        private void ShowUpgradeButton()
        {
            TutorialBackground.AddArrow(_upgradeBtnPointer.position);
            TutorialBackground.AddObjToTopWB(_upgradeButton.transform);
            TutorialBackground.Show(0.2f);

            // Three hooks: the click records progress, the hide-action event fades out and plays
            // the next frame at the top, and the show-action event highlights the button again for
            // the continue click.
            _upgradeButton.OnClick += OnUpgradeClickHAndler;
            _upgradeButton.OnHideActionBtn += OnHideActionBtn;
            _upgradeButton.OnShowBtnAction += ShowContinueButton;
        }

        private void OnUpgradeClickHAndler()
        {
            _upgradeButton.OnClick -= OnUpgradeClickHAndler;
            TutorialProxy.UpdateTutorial(TutorialGroup.Upgrade);
            TutorialBackground.Collider.enabled = true;
        }

        private void OnHideActionBtn()
        {
            _upgradeButton.OnHideActionBtn -= OnHideActionBtn;
            TutorialBackground.Hide(0.25f, true, OnUpgradeHide);
        }

        private void ShowContinueButton()
        {
            _upgradeButton.OnShowBtnAction -= ShowContinueButton;
            TutorialBackground.AddArrow(_upgradeBtnPointer.position);
            TutorialBackground.AddObjToTopWB(_upgradeButton.transform);
            TutorialBackground.Show(0.2f);
            _upgradeButton.OnClick += OnCanContinue;
        }

        private void OnCanContinue()
        {
            _upgradeButton.OnClick -= OnCanContinue;
            // Completion waits until the dialogue window has moved to the bottom at -5.
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, -5f, true, OnMoveDialog);
        }

        private void OnUpgradeHide()
        {
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Top, 0, true, () => DialoguePlayer.PlayNextFrame());
        }

        private void OnMoveDialog()
        {
            DialoguePlayer.PlayNextFrame();
            DialoguePlayer.HideNpc();
            // OnTabClickHideBack hides the NPC again and raises completion with true once the 0.5
            // s fade ends.
            TutorialBackground.Hide(0.5f, false, OnTabClickHideBack);
        }

        private void OnTabClickHideBack()
        {
            DialoguePlayer.HideNpc();
            RaiseCompletedEvent(true);
        }
    }
}
