using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Object = UnityEngine.Object;

namespace Extensions.AssetBundles
{
    /// <summary>
    /// Loads a bundle asset by path and keeps it under a key, so a second request for the key is
    /// answered at once. Disposing the returned loader drops a callback still waiting.
    /// </summary>
    public sealed class AssetBundleAsynkLoader : IDisposable
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        private bool _disposed;

        public static IDisposable GetOrLoad<T>(string key, string assetPath, Action<T> onLoad) where T : Object
        {
            var loader = new AssetBundleAsynkLoader();
            Object asset;
            if (Loaded.TryGetValue(key, out asset) && asset != null)
            {
                if (onLoad != null) onLoad(asset as T);
                return loader;
            }

            HeroesAssetManager.Instance.GetAssetAsynk<T>(assetPath, loadedAsset =>
            {
                Loaded[key] = loadedAsset;
                if (!loader._disposed && onLoad != null) onLoad(loadedAsset);
            });
            return loader;
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
