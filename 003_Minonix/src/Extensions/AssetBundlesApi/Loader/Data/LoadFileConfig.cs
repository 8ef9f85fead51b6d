namespace Extensions.AssetBundlesApi.Loader.Data
{
    /// <summary>
    /// What DownloadFileClient fetches: the url, the hash of the copy already in memory (an
    /// unchanged file is not unpacked again) and the extension of the packed entry to read.
    /// </summary>
    public class LoadFileConfig
    {
        public string Url { get; set; }

        public string MemoryHash { get; set; }

        public string UnpackExtension { get; set; }
    }
}
