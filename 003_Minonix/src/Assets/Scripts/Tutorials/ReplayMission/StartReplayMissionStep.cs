/*
 * Replay variant of the start-mission step that highlights the popup's drop-content cards as the
 * dialogue advances.
 */
using Minonix.Client.Dialogues;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.ReplayMission
{
  public class StartReplayMissionStep : Assets.Scripts.Tutorials.New.StartMissionStep
  {
    protected override void StartShow()
    {
      DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, 0.5f, true);
      DialoguePlayer.PlayNextFrame();
      // Detaching here means later OnGetEnabled events do not call StartShow again.
      StartMissionPopup.OnGetEnabled -= StartShow;
      TutorialBackground.AddObjToTop(new[] { StartMissionPopup.MayDropContentItem<Minonix.Client.Gui.Views.New.ArtifactCardView>() });
      TutorialBackground.Show(0.3f);
      DialoguePlayer.NextFrameButtonEnabled = true;
      DialoguePlayer.OnFrameChanged += DialoguePlayerOnFrameChanged;
    }

    /// <summary>
    /// Frame 3 ends the highlighting: it stops listening and, once the hide finishes, hands over to
    /// HighlightNextBtn. Any other frame swaps the highlight from the artifact card to the guardian
    /// card.
    /// </summary>
    protected override void DialoguePlayerOnFrameChanged(int i)
    {
          //Third frame
          if (i == 3)
      {
        DialoguePlayer.NextFrameButtonEnabled = false;
        DialoguePlayer.OnFrameChanged -= DialoguePlayerOnFrameChanged;
        TutorialBackground.Hide(0.2f, false, HighlightNextBtn);
      }
      //Second frame
      else
      {
        TutorialBackground.Hide(0);
        TutorialBackground.AddObjToTop(new Transform[] { StartMissionPopup.MayDropContentItem<Minonix.Client.Gui.Views.New.GuardianCardView>() });
        TutorialBackground.Show(0.3f);
      }
    }
  }
}
