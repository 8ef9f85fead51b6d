/*
 * Shows the NPC dialogue window at the bottom with frame advance and background turned on, then
 * completes on the first frame change. The handler detaches itself, turns advance and background
 * off again and hides the NPC before raising completion with true.
 */
using System;

namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    using Minonix.Client.Dialogues;

    public class BeforeGuardianStepDialog : BaseTutorialStep
    {
        public override void Run(Action action = null)
        {
            DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Bottom, 3f, false);
            DialoguePlayer.ShowNpc(true);
            DialoguePlayer.ShowNpc(false);
            DialoguePlayer.NextFrameButtonEnabled = true;
            DialoguePlayer.BackgroundEnabled = true;
            DialoguePlayer.OnFrameChanged += DialoguePlayerOnOnFrameChanged;
        }

        private void DialoguePlayerOnOnFrameChanged(int i)
        {
            DialoguePlayer.OnFrameChanged -= DialoguePlayerOnOnFrameChanged;
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.BackgroundEnabled = false;
            DialoguePlayer.HideNpc(false);
            RaiseCompletedEvent(true);
        }
    }
}
