namespace Extensions.AssetBundlesApi.Loader.Data
{
    /// <summary>
    /// A downloaded file: its hash and its unpacked text (empty when it equals the copy in memory).
    /// </summary>
    public class DownloadFileInfo
    {
        public string Hash { get; set; }

        public string Text { get; set; }
    }
}
