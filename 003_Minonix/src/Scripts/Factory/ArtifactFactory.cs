/*
 * Gives out artifact card views by loading a fixed prefab through the shared asset manager and
 * creating a fresh copy on every call, so each caller owns its own instance. Artifact icons load
 * asynchronously from a bundle named after the artifact id, with the asset path under Artifacts.
 * Each loader is added to the factory's list, so disposing the factory disposes every icon load it
 * started.
 */
using System;
using Extensions.AssetBundles;

namespace Scripts.Factory
{
    public class ArtifactFactory : BaseFactory
    {
        public Gui.Views.Artifacts.ArtifactCardView GetArtifactCardView()
        {
            var prefab = Minonix.Client.Common.HeroesAssetManager.Instance.GetAsset<Gui.Views.Artifacts.ArtifactCardView>(
                "DefaultResources/Prefabs/UI/Artifacts/ArtifactCardView.prefab");
            Gui.Views.Artifacts.ArtifactCardView instance = UnityEngine.Object.Instantiate(prefab);
            return instance;
        }

        public Gui.Views.Artifacts.SmallArtifactCardView GetSmallArtifactCardView()
        {
            var prefab = Minonix.Client.Common.HeroesAssetManager.Instance.GetAsset<Gui.Views.Artifacts.SmallArtifactCardView>(
                "DefaultResources/Prefabs/UI/Artifacts/SmallArtifactCardView.prefab");
            Gui.Views.Artifacts.SmallArtifactCardView instance = UnityEngine.Object.Instantiate(prefab);
            return instance;
        }

        public void GetArtifactIconAsynk(string artifactId, Action<UnityEngine.Texture2D> onTextureLoad)
        {
            var bundlePath = artifactId;
            // Example: id "sword" uses the bundle "sword" and the asset path
            // "Artifacts/sword.png".
            var bundleAssetPath = "Artifacts/" + artifactId + ".png";
            var loader = AssetBundleAsynkLoader.GetOrLoad(bundlePath, bundleAssetPath, onTextureLoad);

            AddDisposable(loader);
        }

        
    }
}
