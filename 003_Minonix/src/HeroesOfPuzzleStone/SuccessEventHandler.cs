/*
 * Success callback receiving the client, a text, a byte array and a string-to-string header
 * dictionary.
 */
using Extensions.AssetBundles;
using System.Collections.Generic;

namespace HeroesOfPuzzleStone {
    public delegate void SuccessEventHandler( IHttpClient client, string text, byte[] bytes, Dictionary<string, string> headers );
}
