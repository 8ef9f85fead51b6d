/*
 * Loads the asset bundles for the current platform as a queued action. OnExecute builds an
 * AssetBundleLoader from the platform URL of the assets endpoint and the asset manager's list of
 * assets to load, passes it this action's Complete and progress callbacks, and then starts it.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Client.Core;
using Extensions.AssetBundles;
using HeroesOfPuzzleStone;
using Action = Minonix.Client.Utils.ActionQueue.Action;

namespace Minonix.Client.Actions
{
    public class LoadAssetBundlesAction : Action
    {
        public LoadAssetBundlesAction(Action<float> progressChanged) : base(progressChanged)
        {
        }

        protected override void OnExecute()
        {
            var loader = new AssetBundleLoader(AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(App.Instance.Endpoints.Assets.AbsoluteUri),
                HeroesAssetManager.Instance.AssetsForLoading, Complete, OnProgressChanged);
            
            loader.StartLoad();
        }
    }
}
