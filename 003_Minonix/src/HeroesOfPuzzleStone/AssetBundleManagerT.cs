using System;
using System.Collections;
using System.Collections.Generic;
using Minonix.Client.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// Keyed access to bundle assets (bundle id, asset name, asset type folder) over the bundles in
    /// memory; the subclass decides how an asset is found and how queued bundles download.
    /// </summary>
    public abstract class AssetBundleManager<T> where T : AssetBundleManager<T>, new() {
        private static T _instance;

        protected readonly List<string> AssetsForLoading = new List<string>();
        protected readonly List<string> ErrorLoadingAssets = new List<string>();
        protected readonly Dictionary<string, Object> CreatedAssets = new Dictionary<string, Object>();

        public static T Instance {
            get { return _instance ?? ( _instance = new T() ); }
        }

        /// <summary>
        /// Base url of the assets (default: the Assets endpoint); the bundles are read from its
        /// folder for the current platform.
        /// </summary>
        public string Root { get; set; }

        protected string AssetBundleUrl {
            get { return AssetBundleManager.GetAssetBundleUrlForCurrentPlatform( Root ?? App.Instance.Endpoints.Assets.AbsoluteUri ); }
        }

        protected Dictionary<string, AssetBundle> AssetBundles {
            get { return AssetBundleManager.LoadedBundles; }
        }

        protected AssetBundleConfig AssetBundleConfig {
            get { return AssetBundleManager.Config; }
        }

        public void AddAssetForLoading( string assetBundleName ) {
            assetBundleName = assetBundleName.ToLower();
            if ( !AssetsForLoading.Contains( assetBundleName ) ) {
                AssetsForLoading.Add( assetBundleName );
            }
        }

        public abstract TAsset GetDefaultAsset<TAsset>( string assetName ) where TAsset : Object;

        public abstract TAsset GetTutorialAsset<TAsset>( string assetName ) where TAsset : Object;

        public abstract TAsset GetAsset<TAsset>( string bundleId, string assetName, string assetType = "" ) where TAsset : Object;

        public abstract IEnumerator DownloadBundles( Action onLoadAction );

        /// <summary>
        /// Gives the asset to the callback, first downloading its bundle when it is not in memory.
        /// </summary>
        public IEnumerator GetAssetOrLoad<TAsset>( string bundleId, string assetName, string assetType, Action<TAsset> callback ) where TAsset : Object {
            string bundleName = bundleId.ToLower();
            if ( !AssetBundles.ContainsKey( bundleName ) ) {
                bool loaded = false;
                new AssetBundleLoader( AssetBundleUrl, new List<string> { bundleName }, () => loaded = true, null ).StartLoad();
                while ( !loaded ) {
                    yield return null;
                }
            }
            callback( GetAsset<TAsset>( bundleId, assetName, assetType ) );
        }
    }
}
