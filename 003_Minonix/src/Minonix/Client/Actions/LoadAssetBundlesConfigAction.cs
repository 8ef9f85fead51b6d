/*
 * Loads the asset bundle configuration for the current platform as a queued action. It reports
 * progress of 0.5 when it starts and 1.0 in OnComplete.
 */
using System;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Client.Core;
using Extensions.AssetBundles;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using HeroesOfPuzzleStone;
using Action = Minonix.Client.Utils.ActionQueue.Action;

namespace Minonix.Client.Actions
{
    public class LoadAssetBundlesConfigAction : Action
    {
        public LoadAssetBundlesConfigAction() : base(null)
        {
        }

        public LoadAssetBundlesConfigAction(Action<float> progressChanged)
            : base(progressChanged)
        {
        }

        protected override void OnExecute()
        {
            OnProgressChanged(0.5f);
            // Logs the same platform-specific URL that the config loader is built with below.
            LogService.Log(this, LogType.Loading, "Config path: {0}", new object[] { AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(App.Instance.Endpoints.Assets.AbsoluteUri) });

            // The loader receives only Complete as its callback, so it reports no progress of its
            // own and the action finishes when the loader invokes Complete.
            AssetBundleConfigLoader loader = new AssetBundleConfigLoader(AssetBundleManager.GetAssetBundleUrlForCurrentPlatform(App.Instance.Endpoints.Assets.AbsoluteUri),
                Complete);

            loader.StartLoad();
        }

        protected override void OnComplete()
        {
            OnProgressChanged(1.0f);
        }
    }
}
