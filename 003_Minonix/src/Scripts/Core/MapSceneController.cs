/*
 * Loads the map UI prefab asynchronously at Start. Once it arrives, it instantiates the prefab,
 * starts navigation on the map screen, runs any pending map handler, and then sets App's
 * AllowSceneActivation.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Scene;
using UnityEngine;
using JetBrains.Annotations;


namespace Scripts.Core
{
    public class MapSceneController : MonoBehaviour
    {
        [UsedImplicitly]
        void Start()
        {
            HeroesAssetManager.Instance.GetAssetAsynk<GameObject>("UI/Map.prefab",
                (prefab) =>
                {
                    HeroesAssetManager.Instantiate(prefab);
                    // The map screen is the first screen; then what the load left for the map runs.
                    NavigationService.Instance.SetBootstrap<MapScreenView>();
                    NavigationService.Instance.OnBootstrap();
                    // A null result means there is nothing to run.
                    var handler = SceneLoader.Instance.GetContext(SceneLoader.Map).PopHandler();
                    if (handler != null)
                    {
                        handler.Run();
                    }
                    // This is set last so it turns true only after the steps above have run.
                    App.Instance.AllowSceneActivation = true;
                });
        }
    }
}
