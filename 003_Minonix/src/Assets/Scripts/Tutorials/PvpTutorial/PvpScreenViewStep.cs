/*
 * Tours the PvP screen and finishes when the start PvP button is clicked. The league object is
 * lifted first, and dialogue advancing is allowed only after that show ends. Frame 3 adds the
 * chest. Frame 4 detaches the handler and hides the content, then lifts the start button with an
 * arrow. The button is enabled once that show ends. The click hides the NPC and background, and
 * completion follows the hide.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Views.Screens.Pvp;
using UnityEngine;
using DialoguePlayer = Minonix.Client.Dialogues.DialoguePlayer;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
    public class PvpScreenViewStep : BaseTutorialStep
    {
        [SerializeField] private PvpScreenView _pvpScreenView;
        [SerializeField] private GameObject _leagueGameObject;
        [SerializeField] private GameObject _chestGameObject;
        [SerializeField] private tk2dUIItem _startPvpButton;


        public override void Run(Action action = null)
        {
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.BackgroundEnabled = false;
            // Disabled until OnShowCompleteAction, so the button cannot be pressed during the
            // tour.
            _startPvpButton.enabled = false;

            TutorialBackground.Collider.enabled = true;
            TutorialBackground.AddObjToTop(new[] {_leagueGameObject.transform});
            TutorialBackground.Show(0.3f, OnShowLeaguesInfo);
        }

        private void OnShowLeaguesInfo()
        {
            DialoguePlayer.NextFrameButtonEnabled = true;
            DialoguePlayer.OnFrameChanged += DialoguePlayerOnFrameChanged;
        }

        private void DialoguePlayerOnFrameChanged(int i)
        {
            // Frames other than 3 and 4 leave the highlight as it is.
            if (i == 3)
            {
                TutorialBackground.AddObjToTop(new[] {_chestGameObject.transform});
                TutorialBackground.Show(0.3f);
            }
            else if (i == 4)
            {
                DialoguePlayer.NextFrameButtonEnabled = false;
                DialoguePlayer.OnFrameChanged -= DialoguePlayerOnFrameChanged;
                DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, -3);
                TutorialBackground.Hide(0.1f, false, OnHideContent);
            }
        }

        private void OnHideContent()
        {
            // The arrow is offset half the collider's width right and half its height down; for
            // example, a size of 2 by 1 gives an offset of (1, -0.5).
            var size = _startPvpButton.GetComponent<Collider>().bounds.size;

            TutorialBackground.AddArrow(_startPvpButton.transform.position, Vector3.zero,
                new Vector2(size.x / 2, -size.y / 2));
            TutorialBackground.AddObjToTop(new[] { _startPvpButton.transform });
            TutorialBackground.Show(0.2f, OnShowCompleteAction);
        }

        private void OnShowCompleteAction()
        {
            _startPvpButton.enabled = true;
            _startPvpButton.OnClick += StartPvpButtonOnClick;
        }

        private void StartPvpButtonOnClick()
        {
            _startPvpButton.OnClick -= StartPvpButtonOnClick;
            DialoguePlayer.HideNpc(true);
            TutorialBackground.Hide(0.1f, true, OnHideCompleteAction);
        }

        private void OnHideCompleteAction()
        {
            RaiseCompletedEvent();
        }
    }
}
