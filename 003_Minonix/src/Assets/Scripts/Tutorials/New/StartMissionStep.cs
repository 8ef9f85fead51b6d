/*
 * Walks the player through the start mission popup: first its drop content is highlighted, then
 * its play button, and the step finishes on the play click. Run finds the popup, or waits for it
 * to be added, then waits until it has appeared and, if it is disabled, until it is enabled.
 * StartShow then lifts the drop content above the tutorial background.
 * DialoguePlayerOnFrameChanged, when attached as a frame handler, hides that highlight and calls
 * HighlightNextBtn. The click handler hides the NPC and background and raises completion at once.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.StartMission;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.New
{
    public class StartMissionStep : BaseTutorialStep
    {
        [UsedImplicitly] [Inject] public IViewManager ViewManager { get; set; }

        protected StartMissionPopup StartMissionPopup;

        [SerializeField] private DialoguePlayer.WindowNpcPosition _windowPosition;
        [SerializeField] private float _windowShift;
        /// <summary>
        /// When false, Run leaves the dialogue window position and its buttons unchanged.
        /// </summary>
        protected bool WithDialog;


        public override void Run(Action action = null)
        {
            if (WithDialog)
            {
                DialoguePlayer.SetWindowModePosition(_windowPosition, _windowShift);
                DialoguePlayer.NextFrameButtonEnabled = false;
                DialoguePlayer.BackgroundEnabled = false;
            }
            // Turned back off only by OnHideCompleteAction at the end of the step.
            TutorialBackground.Collider.enabled = true;

            // Three paths: the popup is already shown, so continue now; it exists but is not
            // active, so wait for its appear; or it does not exist, so wait until it is added.
            StartMissionPopup = (StartMissionPopup)ViewManager.GetView("StartMissionPopup");
            if (StartMissionPopup != null)
            {
                if (!StartMissionPopup.IsActiveNow)
                {
                    StartMissionPopup.OnAppearViewComplete += OnAppearComplete;
                }
                else
                {
                    OnAppearComplete();
                }
            }
            else
            {
                ViewManager.OnAddView += AddViewHandler;
            }
        }

        protected virtual void ShowDialogue()
        {
            DialoguePlayer.ShowNpc(true);
        }

        private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
        {
            if (viewName == "StartMissionPopup")
            {
                ViewManager.OnAddView -= AddViewHandler;
                StartMissionPopup = (StartMissionPopup) ViewManager.GetView("StartMissionPopup");
                StartMissionPopup.OnAppearViewComplete += OnAppearComplete;
            }
        }

        private void OnAppearComplete()
        {
            StartMissionPopup.OnAppearViewComplete -= OnAppearComplete;
            ShowDialogue();

            // A disabled popup defers the highlight until OnGetEnabled fires.
            if (!StartMissionPopup.IsDisable)
            {
                StartShow();
            }
            else
            {
                StartMissionPopup.OnGetEnabled += StartShow;
            }
        }

        protected virtual void StartShow()
        {
            // Only the drop content is lifted above the background at this stage.
            TutorialBackground.AddObjToTop(new[] { StartMissionPopup.MayDropContent });
            TutorialBackground.Show(0.3f);
        }

        /// <summary>
        /// Intended as an OnFrameChanged handler: on the first frame change it detaches itself,
        /// moves the window to the middle with a -3 shift, and highlights the play button once the
        /// background hide ends.
        /// </summary>
        protected virtual void DialoguePlayerOnFrameChanged(int i)
        {
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.OnFrameChanged -= DialoguePlayerOnFrameChanged;
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, -3f);
            TutorialBackground.Hide(0.2f, false, HighlightNextBtn);
        }

        protected void HighlightNextBtn()
        {
            // The play click is hooked before the highlight animates in, so a click during the
            // 0.3s show already completes the step.
            StartMissionPopup.PlayButton.OnClick += StartMissionHandler;
            TutorialBackground.AddArrow(StartMissionPopup.PlayButtonTransform.position);
            // The button's parent and the button transform are each lifted above the background,
            // in two separate calls.
            TutorialBackground.AddObjToTop(new []
            {
                StartMissionPopup.PlayButton.transform.parent
            });
            TutorialBackground.AddObjToTop(new[]
            {
                StartMissionPopup.PlayButtonTransform
            }, true);
            TutorialBackground.Show(0.3f);
        }

        protected void StartMissionHandler()
        {
            StartMissionPopup.PlayButton.OnClick -= StartMissionHandler;

            DialoguePlayer.HideNpc(true);
            TutorialBackground.Hide(0.4f, true, OnHideCompleteAction);
            // Completion is raised right away; the collider is switched off only when the 0.4s
            // hide finishes, which can come after the next step has started.
            RaiseCompletedEvent();
        }

        private void OnHideCompleteAction()
        {
            TutorialBackground.Collider.enabled = false;
        }
    }
}
