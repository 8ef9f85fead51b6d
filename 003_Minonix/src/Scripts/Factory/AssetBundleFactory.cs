/*
 * Loads any asset type from a bundle. The asset path is the bundle path, a slash and the asset
 * name, and the loader is registered for disposal.
 */
using System;
using Extensions.AssetBundles;

namespace Scripts.Factory
{
    public class AssetBundleFactory : BaseFactory
    {
        public void GetAssetAsynk<T>(string bundlePath, string assetName, Action<T> onTextureLoad) where T : UnityEngine.Object
        {
            var loader = AssetBundleAsynkLoader.GetOrLoad(bundlePath, bundlePath + "/" + assetName, onTextureLoad);

            AddDisposable(loader);
        }
    }
}
