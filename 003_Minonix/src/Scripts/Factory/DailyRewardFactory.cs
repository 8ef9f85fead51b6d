/*
 * Starts an async load of the coin reward prefab from the "defaultresources" bundle and registers
 * the loader for disposal.
 */
using System;
using Extensions.AssetBundles;

namespace Scripts.Factory
{
    public class DailyRewardFactory : BaseFactory
    {
        public void GetRewardAnimation(Action<UnityEngine.GameObject> onAssetLoad)
        {
            var loader = AssetBundleAsynkLoader.GetOrLoad("defaultresources", "DefaultResources/RewardAnimation/Coins.prefab", onAssetLoad);

            AddDisposable(loader);
        }
    }
}
