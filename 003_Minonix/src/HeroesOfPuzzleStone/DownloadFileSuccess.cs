/*
 * Successful-download callback receiving the HTTP client and the downloaded file's info.
 */
using Extensions.AssetBundles;
using Extensions.AssetBundlesApi.Loader.Data;

namespace HeroesOfPuzzleStone {
    public delegate void DownloadFileSuccess( IHttpClient client, DownloadFileInfo fileInfo );
}
