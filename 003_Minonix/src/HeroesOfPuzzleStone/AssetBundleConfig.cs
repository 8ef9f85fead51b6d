using System.Collections.Generic;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// The bundle config: its version and each bundle's hash by bundle name.
    /// </summary>
    public class AssetBundleConfig {
        public int Version { get; set; }

        public Dictionary<string, string> AssetBundles { get; set; } = new Dictionary<string, string>();
    }
}
