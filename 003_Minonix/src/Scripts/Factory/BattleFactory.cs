/*
 * Gets the battle background prefab. If the battle settings name a background, the callback gets
 * that prefab right away and the method returns null. Otherwise it starts a coroutine on the given
 * runner that loads bundle "1" from the assets endpoint, then passes the default prefab to the
 * callback. That Coroutine is returned so the caller can yield on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Utils.ActionQueue;
using Extensions.AssetBundles;
using HeroesOfPuzzleStone;
using UnityEngine;

namespace Scripts.Factory
{
    public class BattleFactory : BaseFactory
    {
        /// <summary>
        /// Coroutines need a MonoBehaviour to run on, and this factory is not one.
        /// </summary>
        private readonly MonoBehaviour _coroutineRunner;

        public BattleFactory(MonoBehaviour coroutineRunner)
        {
            _coroutineRunner = coroutineRunner;
        }

        public Coroutine GetBackground(Action<GameObject> callback)
        {
            if(App.Instance.BattleSettings.BattleBackground != null)
            {
                if (callback != null)
                    callback(HeroesAssetManager.Instance.GetAsset<GameObject>(
                    "Backgrounds/" + App.Instance.BattleSettings.BattleBackground + "/" + App.Instance.BattleSettings.BattleBackground + ".prefab"));
            }
            else
            {
                return
                _coroutineRunner.StartCoroutine(LoadDefaultBackground(() =>
                {
                    if (callback != null)
                        callback(HeroesAssetManager.Instance.GetAsset<GameObject>("Backgrounds/1/1.prefab"));
                }));
            }
            return null;
            
        }

        IEnumerator LoadDefaultBackground(ActionQueue.EventQueueDelegate onComplete)
        {
            bool isCompleted = false;
            // The bundle URL is built from the assets endpoint for the current platform. The
            // loader is also registered so that disposing the factory disposes it.
            var loader = new AssetBundleLoader(HeroesOfPuzzleStone.AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(App.Instance.Endpoints.Assets.AbsoluteUri),
                new List<string>
                {
                    "1"
                }, () =>
                {
                    if (onComplete != null) onComplete();
                    isCompleted = true;
                }, null);
            loader.StartLoad();
            AddDisposable(loader);
            // Checks once per frame until the loader's completion callback sets the flag. That
            // callback runs onComplete first, so the prefab is handed over before the coroutine
            // ends.
            while (!isCompleted)
            {
                yield return null;
            }
        }
    }
}
