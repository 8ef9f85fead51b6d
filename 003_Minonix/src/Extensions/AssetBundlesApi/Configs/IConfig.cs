/*
 * A versioned config with a settable Version and Body and a read-only Hash.
 */
namespace Extensions.AssetBundlesApi.Configs
{
    public interface IConfig
    {
        int Version { get; set; }
        string Body { get; set; }
        string Hash { get; }
    }
}
