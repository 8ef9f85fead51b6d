using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using Minonix.Client.Core.Singleton;
using Minonix.Utils.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// Downloads the named bundles that are not in memory yet, one after another, by the hash the
    /// config gives them, reporting progress from 0 to 1. Bundles missing from the config or
    /// failing to download are skipped; onComplete runs at the end (onFailed instead when given and
    /// something failed).
    /// </summary>
    public class AssetBundleLoader : IDisposable {
        private readonly string _url;
        private readonly List<string> _bundles;
        private readonly Action _onComplete;
        private readonly Action<float> _onProgress;
        private readonly Action _onFailed;
        private Coroutine _coroutine;

        public AssetBundleLoader( string url, List<string> bundles, Action onComplete, Action<float> onProgress, Action onFailed = null ) {
            _url = url;
            _bundles = bundles;
            _onComplete = onComplete;
            _onProgress = onProgress;
            _onFailed = onFailed;
        }

        public void StartLoad() {
            _coroutine = MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine( Load() );
        }

        public void Dispose() {
            if ( _coroutine != null && MonoSingleton<GlobalCoroutineRunner>.Instance != null ) {
                MonoSingleton<GlobalCoroutineRunner>.Instance.StopCoroutine( _coroutine );
            }
            _coroutine = null;
        }

        private IEnumerator Load() {
            var names = _bundles.Select( b => b.ToLower() ).Distinct().ToList();
            bool failed = false;
            for ( int i = 0; i < names.Count; i++ ) {
                string hash;
                if ( AssetBundleManager.LoadedBundles.ContainsKey( names[i] ) ) {
                    // already in memory
                } else if ( !AssetBundleManager.Config.AssetBundles.TryGetValue( names[i], out hash ) ) {
                    LogService.Error( this, LogType.Loading, "Asset bundle with id '{0}' wasn't found in config.", names[i] );
                    failed = true;
                } else {
                    var www = WWW.LoadFromCacheOrDownload( _url + names[i], Hash128.Parse( hash ) );
                    yield return www;
                    if ( www.error != null ) {
                        LogService.Error( this, LogType.Loading, "Asset bundle {0} error: {1}", names[i], www.error );
                        failed = true;
                    } else {
                        AssetBundleManager.DownloadedBytes += www.bytes.Length;
                        AssetBundleManager.TotalBytes += www.bytes.Length;
                        AssetBundleManager.LoadedBundles[names[i]] = www.assetBundle;
                    }
                    www.Dispose();
                }

                if ( _onProgress != null ) _onProgress( (float)( i + 1 ) / names.Count );
            }

            _coroutine = null;
            if ( failed && _onFailed != null ) {
                _onFailed();
            } else if ( _onComplete != null ) {
                _onComplete();
            }
        }
    }
}
