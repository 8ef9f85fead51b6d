using Minonix.Client.Scripts.Scene.States;

namespace Minonix.Client.Scene.States
{
    /// <summary>
    /// Waits until the shown (sub) progress has caught up with a full bar.
    /// </summary>
    public sealed class WaitForProgressBarToFill : ProgressState
    {
        public WaitForProgressBarToFill(IDownloadingProgressBar progressBar) : base(progressBar)
        {
        }

        public override void Execute(float deltaTime)
        {
            if (ProgressBar.SubProgress >= 100)
            {
                StateMachine.Transition(SceneStateCommand.WaitForProgressBarToFillCompleted);
            }
        }
    }
}
