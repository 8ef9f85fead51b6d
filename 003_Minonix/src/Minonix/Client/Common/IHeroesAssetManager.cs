/*
 * Queues asset names, downloads the asset bundle config and bundles with success, failure and
 * progress callbacks, and hands out loaded assets by name and type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Minonix.Client.Common
{
    public interface IHeroesAssetManager
    {
        System.Collections.Generic.List<string> DownloadList { get; }

        /// <summary>
        /// Write-only bundle address.
        /// </summary>
        string AssetBundleUrl { set; }

        void AddAssetForLoading(string assetName);

        void AddAssetsForLoading(List<string> assets);

        void DownloadAssetBundleConfig(Action onLoadAction, Action onFailedAction);

        void DownloadBundles(List<string> assetBundleList, Action onLoadAction, Action onFailedAction, Action<float> onProgressChangedAction);

        /// <typeparam name="T">Тип ассета</typeparam>
        T GetAsset<T>(string assetName) where T : UnityEngine.Object;

        void AddExistingAssetsForLoading();
    }
}
