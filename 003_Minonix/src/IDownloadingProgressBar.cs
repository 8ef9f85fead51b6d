/// <summary>
/// Loader progress shared by the scene states and the loader view: Progress is the target (0..100),
/// SubProgress the shown value that moves towards it at Speed per second.
/// </summary>
public interface IDownloadingProgressBar
{
    float Progress { get; set; }

    float SubProgress { get; set; }

    float Speed { get; set; }

    void SetProgress(float newValue);
}
