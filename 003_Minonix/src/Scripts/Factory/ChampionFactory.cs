/*
 * Loads champion art. Icons and animations load asynchronously from bundles named with a prefix
 * plus the champion id, "ci_" for icons and "ca_" for animations. The asset paths come from the
 * two private path builders, and each loader is registered for disposal with the factory. An
 * animation can also be read directly from the asset manager using the same path. The two
 * icon-view methods create a copy of a fixed prefab and return the view component on it.
 */
using System;
using Extensions.AssetBundles;

namespace Scripts.Factory
{
    public class ChampionFactory : BaseFactory
    {
        public void GetChampionIconAsynk(string championId, Action<UnityEngine.Texture2D> onTextureLoad)
        {
            // Example: id "42" gives the bundle "ci_42" and the path "Champions/42/icon/42.png".
            var bundlePath = "ci_" + championId; // champion icon
            var bundleAssetPath = GetChampionIconPath(championId);
            var loader = AssetBundleAsynkLoader.GetOrLoad(bundlePath, bundleAssetPath, onTextureLoad);
            AddDisposable(loader);
        }

        public void GetChampionAnimationAsynk(string championId, Action<DBAsset> onTextureLoad)
        {
            // Example: id "42" gives the bundle "ca_42" and the path
            // "Champions/42/animation/42.asset".
            var bundlePath = "ca_" + championId; // champion animation
            var bundleAssetPath = GetChampionAnimationPath(championId);
            var loader = AssetBundleAsynkLoader.GetOrLoad(bundlePath, bundleAssetPath, onTextureLoad);
            AddDisposable(loader);
        }

        /// <summary>
        /// The parameter is used as the champion id when the path is built, so callers pass an id
        /// here.
        /// </summary>
        public DBAsset GetChampionAnimation(string animation)
        {
            var asset = Minonix.Client.Common.HeroesAssetManager.Instance.GetAsset<DBAsset>(GetChampionAnimationPath(animation));
            return asset;
        }

        public Minonix.Client.Gui.Views.Champions.BigChampionIconView GetBigChampionIconView()
        {
            var prefab =
                Minonix.Client.Common.HeroesAssetManager.Instance.GetAsset<UnityEngine.GameObject>(
                    "DefaultResources/Prefabs/UI/New/Champions/BigChampionIconView.prefab");
            var instance = UnityEngine.Object.Instantiate(prefab);

            // Unity's GetComponent returns null if the prefab root lacks this view component.
            return instance.GetComponent<Minonix.Client.Gui.Views.Champions.BigChampionIconView>();
        }
        public Minonix.Client.Gui.Views.Champions.SmallChampionIconView GetSmallChampionIconView()
        {
            var prefab =
                Minonix.Client.Common.HeroesAssetManager.Instance.GetAsset<UnityEngine.GameObject>(
                    "DefaultResources/Prefabs/UI/New/Champions/SmallChampionIconView.prefab");
            var instance = UnityEngine.Object.Instantiate(prefab);

            return instance.GetComponent<Minonix.Client.Gui.Views.Champions.SmallChampionIconView>();
        }

        private string GetChampionIconPath(string championId)
        {
            return "Champions/" + championId + "/icon/" + championId + ".png";
        }

        private string GetChampionAnimationPath(string championId)
        {
            return "Champions/" + championId + "/animation/" + championId + ".asset";
        }
    }
}
