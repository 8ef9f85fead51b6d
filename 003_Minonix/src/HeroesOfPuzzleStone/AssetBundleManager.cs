using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Minonix.Client.Core.Singleton;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// The asset bundles in memory and the bundle config (bundle name to hash) they were loaded
    /// with. Both are shared by every manager, loader and AssetBundleManager&lt;T&gt;.
    /// </summary>
    public class AssetBundleManager {
        internal static readonly Dictionary<string, AssetBundle> LoadedBundles = new Dictionary<string, AssetBundle>();
        internal static AssetBundleConfig Config = new AssetBundleConfig();
        internal static long TotalBytes;
        internal static long DownloadedBytes;

        /// <summary>
        /// Base url of the bundles and their config, e.g. an expansion file; set before downloading.
        /// </summary>
        public string AssetBundleUrl { get; set; }

        public Dictionary<string, AssetBundle> AssetBundles {
            get { return LoadedBundles; }
        }

        public long BytesTotal {
            get { return TotalBytes; }
        }

        public long BytesDownloaded {
            get { return DownloadedBytes; }
        }

        /// <summary>
        /// Bundles are kept per build target: e.g. "http://host/assets/" gives "http://host/assets/Android/".
        /// </summary>
        public static string GetAssetBundleUrlForCurrentPlatform( string url ) {
            switch ( Application.platform ) {
                case RuntimePlatform.Android:
                    return url + "Android/";
                case RuntimePlatform.IPhonePlayer:
                    return url + "iOS/";
                default:
                    return url + "Standalone/";
            }
        }

        public void DownloadConfig( Action onLoadAction, Action onFailedAction ) {
            new AssetBundleConfigLoader( AssetBundleUrl, onLoadAction, onFailedAction ).StartLoad();
        }

        public void DownloadAssetBundles( List<string> assetBundleList, Action onLoadAction, Action onFailedAction, Action<float> onProgressChangedAction ) {
            new AssetBundleLoader( AssetBundleUrl, assetBundleList, onLoadAction, onProgressChangedAction, onFailedAction ).StartLoad();
        }

        /// <summary>
        /// The asset from the first loaded bundle that holds it, or null.
        /// </summary>
        public T GetAsset<T>( string assetName ) where T : Object {
            foreach ( var bundle in LoadedBundles.Values ) {
                if ( bundle.Contains( assetName ) ) {
                    return bundle.LoadAsset<T>( assetName );
                }
            }
            return null;
        }

        public void GetAssetAsynk<T>( string assetName, Action<T> onLoadCallback ) where T : Object {
            MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine( LoadAssetAsynk( assetName, onLoadCallback ) );
        }

        private static IEnumerator LoadAssetAsynk<T>( string assetName, Action<T> onLoadCallback ) where T : Object {
            T asset = null;
            foreach ( var bundle in LoadedBundles.Values ) {
                if ( !bundle.Contains( assetName ) ) continue;
                var request = bundle.LoadAssetAsync( assetName, typeof( T ) );
                yield return request;
                asset = request.asset as T;
                break;
            }
            if ( onLoadCallback != null ) onLoadCallback( asset );
        }
    }
}
