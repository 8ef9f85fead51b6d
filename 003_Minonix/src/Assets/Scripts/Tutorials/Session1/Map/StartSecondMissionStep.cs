/*
 * Mission-start step that finishes its dialogue at once instead of playing it. On show it hooks
 * the play button's click, lifts the button's parent and PlayButtonTransform above the tutorial
 * background, and pulses only the latter.
 */
using Assets.Scripts.Tutorials.New;

namespace Assets.Scripts.Tutorials.Session1.Map
{
    public class StartSecondMissionStep : StartMissionStep
    {
        protected override void ShowDialogue()
        {
            DialoguePlayer.FinishDialogue();
        }

        protected override void StartShow()
        {
            StartMissionPopup.PlayButton.OnClick += StartMissionHandler;
            TutorialBackground.AddObjToTop(new[] { StartMissionPopup.PlayButton.transform.parent }, false);
            TutorialBackground.AddObjToTop(new[] { StartMissionPopup.PlayButtonTransform }, true);
            TutorialBackground.Show(0.3f, null);
        }
    }
}
