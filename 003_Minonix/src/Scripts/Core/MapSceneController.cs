using Minonix.Client.Common;
using Minonix.Client.Core;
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
                    // Scene activation is allowed only after the map prefab has been loaded and
                    // instantiated.
                    App.Instance.AllowSceneActivation = true;
                });
        }
    }
}
