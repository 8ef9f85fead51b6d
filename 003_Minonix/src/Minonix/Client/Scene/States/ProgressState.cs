/*
 * Base for scene states that write to the progress bar given at construction, which only the
 * constructor sets.
 */
namespace Minonix.Client.Scene.States
{
    public abstract class ProgressState : SceneState
    {
        protected ProgressState(IDownloadingProgressBar progressBar)
        {
            ProgressBar = progressBar;
        }

        protected IDownloadingProgressBar ProgressBar { get; private set; }
    }
}
