/*
 * Holder for download progress values: SetProgress only assigns Progress, and SubProgress and
 * Speed are set directly.
 */
namespace Minonix.Client.Scene
{
    public class DownloadProgressData : IDownloadingProgressBar
    {
        public float SubProgress { get; set; }

        public float Progress { get; set; }

        public float Speed { get; set; }

        public void SetProgress(float newValue)
        {
            Progress = newValue;
        }
    }
}
