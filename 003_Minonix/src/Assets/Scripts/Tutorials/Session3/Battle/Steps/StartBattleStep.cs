/*
 * Step that blocks the screen and checks every frame whether the scene loader is still visible;
 * once it is not, the block is removed and completion is raised.
 */
namespace Assets.Scripts.Tutorials.Session3.Battle.Steps
{
    using Minonix.Client.Scene;
    using Minonix.Client.Core;
    using Minonix.Utils.Logger;

    public class StartBattleStep : BaseTutorialStep
    {
        private bool _isActive;

        public override void Run(System.Action action = null)
        {
            this._isActive = true;
            this.TutorialBackground.SetBlockScreen(true);
        }

        private void Update()
        {
            // Update does nothing until Run sets the flag, and CompleteStep clears it, so
            // completion is raised once.
            if (!this._isActive)
            {
                return;
            }

            if (!SceneLoader.Instance.IsVisible)
            {
                this.CompleteStep();
            }
        }

        private void CompleteStep()
        {
            this._isActive = false;
            this.TutorialBackground.SetBlockScreen(false);
            this.RaiseCompletedEvent(true);
        }
    }
}
