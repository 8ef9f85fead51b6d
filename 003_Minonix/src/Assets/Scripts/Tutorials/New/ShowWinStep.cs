/*
 * Watches for the battle win popup, hooks its PvE content, and finishes after the player presses
 * continue and the dialogue ends. Run advances the dialogue and listens for added views. When
 * WinBattlePopup is added, RunStep captures the continue button and battle result, either at once
 * or after the popup's init. After the result has shown and BattleEndPopup.ShowBtnsTime seconds
 * have passed, a continue click hides the background, finishes the dialogue and raises completion
 * on the dialogue's end. CompleteTutorial and RunStep are virtual hooks for subclasses.
 */
using System;
using System.Collections;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.New
{
    public class ShowWinStep : BaseTutorialStep
    {
        [SerializeField] protected DialoguePlayer.WindowNpcPosition WindowPosition;
        [SerializeField] protected float WindowShift;
        [UsedImplicitly] [Inject] public IViewManager ViewManager { get; set; }
        [UsedImplicitly] [Inject] public IApp App { get; set; }
        [UsedImplicitly] [Inject] public ITutorialProxy TutorialProxy { get; set; }

        protected WinBattlePopup WinBattlePopup;
        /// <summary>
        /// Set in RunStep from the popup's PvE content; it stays null until the popup is
        /// initialized.
        /// </summary>
        protected BattleResult BattleResult;

        private tk2dUIItem _continueButton;

        public override void Run(Action action = null)
        {
            DialoguePlayer.PlayNextFrame();
            DialoguePlayer.SetWindowModePosition(WindowPosition, WindowShift, false);
            ViewManager.OnAddView += AddViewHandler;
        }

        protected virtual void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
        {
            if (viewName == "WinBattlePopup")
            {
                // Popup content can only be read after init: RunStep runs now if the popup is
                // already initialized, otherwise it runs on OnPopupInit.
                WinBattlePopup = (WinBattlePopup)ViewManager.GetView("WinBattlePopup");
                if (WinBattlePopup.IsPopupInit)
                {
                    RunStep();
                }
                else
                {
                    WinBattlePopup.OnPopupInit += RunStep;
                }
                // Runs on each WinBattlePopup addition, and it runs before a deferred RunStep, so
                // overrides cannot count on the continue button or BattleResult being set yet.
                CompleteTutorial();
            }
        }

        protected virtual void OnCompleteShowBattleResult()
        {
            BattleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
            // The continue button is hooked only after ShowBtnsTime seconds, so earlier clicks are
            // not handled by this step.
            StartCoroutine(WaitContinueButton());
        }

        private IEnumerator WaitContinueButton()
        {
            yield return new WaitForSeconds(BattleEndPopup.ShowBtnsTime);
            _continueButton.OnClick += ContinueButtonOnClickHandler;
        }

        private void ContinueButtonOnClickHandler()
        {
            _continueButton.OnClick -= ContinueButtonOnClickHandler;
            // The view hook is dropped only here, so WinBattlePopup additions before the click
            // still reach AddViewHandler.
            ViewManager.OnAddView -= AddViewHandler;
            TutorialBackground.Hide(0.2f);
            DialoguePlayer.onEnd += DialoguePlayerOnEnd;
            // Completion is not raised here; it waits for the dialogue's onEnd event.
            DialoguePlayer.FinishDialogue();
        }

        private void DialoguePlayerOnEnd(DialoguePlayer dialoguePlayer)
        {
            DialoguePlayer.onEnd -= DialoguePlayerOnEnd;
            RaiseCompletedEvent();
        }


        /// <summary>
        /// ПОПАПЧИК ПОБЕДЫ ПОКАЗАВШИСЬ
        /// </summary>
        protected virtual void CompleteTutorial()
        {
            Debug.LogError("SHOULD BE OVERRIDE");
        }

        protected virtual void RunStep()
        {
            // Removing a handler that was never added has no effect, so this line also runs
            // harmlessly when RunStep is called directly from AddViewHandler.
            WinBattlePopup.OnPopupInit -= RunStep;
            _continueButton = WinBattlePopup.PveWinContent.ContinueButton;
            BattleResult = WinBattlePopup.PveWinContent.BattleResult;
            BattleResult.OnCompleteShowAction += OnCompleteShowBattleResult;
        }
    }
}
