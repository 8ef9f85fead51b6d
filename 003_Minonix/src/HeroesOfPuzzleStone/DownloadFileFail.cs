/*
 * Failed-download callback receiving the HTTP client and a text value.
 */
using Extensions.AssetBundles;

namespace HeroesOfPuzzleStone {
    public delegate void DownloadFileFail( IHttpClient client, string text );
}
