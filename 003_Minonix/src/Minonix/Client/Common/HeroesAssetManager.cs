/*
 * Wraps an asset-bundle manager behind a process-wide singleton that gathers names of bundles to
 * load, downloads the bundle config and bundles, reports byte progress and hands out assets. Names
 * queued through the AddAsset methods build up, lowercased and without duplicates, in one list
 * exposed as DownloadList. Downloads and asset lookups are passed unchanged to the inner manager.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Common
{
    public class HeroesAssetManager : IHeroesAssetManager
    {
        private static HeroesAssetManager _instance;
        public readonly List<string> AssetsForLoading = new List<string>();
        private readonly HeroesOfPuzzleStone.AssetBundleManager _assetBundleManager = new HeroesOfPuzzleStone.AssetBundleManager();

        /// <summary>
        /// Registers this object as the singleton, and constructing a second instance throws. One
        /// instance must therefore be created before Instance is read, or Instance returns null.
        /// </summary>
        public HeroesAssetManager()
        {
            if (Instance != null)
            {
                throw new Exception("Singleton HeroesAssetManager is allready created!");
            }
            Debug.Log("Create HeroesAssetManager instance");
            _instance = this;
        }

        public static HeroesAssetManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns the live AssetsForLoading list itself, not a copy, so changes made through it
        /// alter the queue.
        /// </summary>
        public List<string> DownloadList
        {
            get { return AssetsForLoading; }
        }

        public string AssetBundleUrl
        {
            set { _assetBundleManager.AssetBundleUrl = value; }
        }

        public long BytesTotal
        {
            get { return _assetBundleManager.BytesTotal; }
        }

        public long BytesDownloaded
        {
            get { return _assetBundleManager.BytesDownloaded; }
        }

        /// <summary>
        /// Clones a Unity object, then runs the shader refresh utility before returning the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = Object.Instantiate(original);
            Utils.RefreshShaders.RefreshAllShaders();
            return copy;
        }

        /// <summary>
        /// Queues the key of every bundle the inner manager already holds.
        /// </summary>
        public void AddExistingAssetsForLoading()
        {
            foreach (var asset in _assetBundleManager.AssetBundles)
            {
                AddAssetForLoading(asset.Key);
            }
        }

        /// <summary>
        /// Lowercases the name before the duplicate check, so "Hero" and "hero" are queued once.
        /// The list keeps insertion order.
        /// </summary>
        public void AddAssetForLoading(string assetName)
        {
            assetName = assetName.ToLower();
            if (AssetsForLoading.Contains(assetName))
                return;

            AssetsForLoading.Add(assetName);
        }

        public void AddAssetsForLoading(List<string> assets)
        {
            for (int i = 0; i < assets.Count; i++)
                AddAssetForLoading(assets[i]);
        }

        public void DownloadAssetBundleConfig(Action onLoadAction, Action onFailedAction)
        {
            _assetBundleManager.DownloadConfig(onLoadAction, onFailedAction);
        }

        public void DownloadBundles(List<string> assetBundleList, Action onLoadAction, Action onFailedAction, Action<float> onProgressChangedAction)
        {
            _assetBundleManager.DownloadAssetBundles(assetBundleList, onLoadAction, onFailedAction, onProgressChangedAction);
        }

        public T GetAsset<T>(string assetName) where T : Object
        {
            return _assetBundleManager.GetAsset<T>(assetName);
        }

        public void GetAssetAsynk<T>(string assetName, Action<T> onLoadCallback) where T : Object
        {
            _assetBundleManager.GetAssetAsynk(assetName, onLoadCallback);
        }
    }
}
