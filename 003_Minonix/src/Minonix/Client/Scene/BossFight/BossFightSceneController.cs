/*
 * When the scene starts, loads the boss fight view prefab asynchronously and places an instance at
 * the local origin. Only after that does it allow the pending scene activation, so the scene is
 * not shown before its view exists.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Scene.BossFight
{
    public sealed class BossFightSceneController : MonoBehaviour
    {
        [JetBrains.Annotations.UsedImplicitly]
        private void Start()
        {
            HeroesAssetManager.Instance.GetAssetAsynk<GameObject>("BossFight/BossFightView.prefab", prefab =>
            {
                var go = HeroesAssetManager.Instantiate(prefab);
                go.transform.localPosition = Vector3.zero;
                App.Instance.AllowSceneActivation = true;
            });
        }
    }
}
