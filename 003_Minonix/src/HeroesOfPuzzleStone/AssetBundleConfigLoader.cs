using System;
using System.Collections.Generic;
using Extensions.AssetBundles;
using Minonix.Utils.Logger;
using Newtonsoft.Json;
using Statics;
using LogType = Minonix.Core.Logger.LogType;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// Loads the bundle config, "config.json" under the bundle url (JSON: Version and AssetBundles,
    /// bundle name to hash). Without a fail callback a failure offers the player to try again.
    /// </summary>
    public class AssetBundleConfigLoader : IDisposable {
        public const string ConfigName = "config.json";

        private readonly string _url;
        private readonly Action _onComplete;
        private readonly Action _onFailed;
        private HttpClient _client;

        public AssetBundleConfigLoader( string url, Action onComplete, Action onFailed = null ) {
            _url = url;
            _onComplete = onComplete;
            _onFailed = onFailed;
        }

        public void StartLoad() {
            _client = new HttpClient( _url + ConfigName, OnLoaded, OnFailed );
            _client.Load();
        }

        public void Dispose() {
            if ( _client != null ) _client.Dispose();
        }

        private void OnLoaded( IHttpClient client, string text, byte[] bytes, Dictionary<string, string> headers ) {
            AssetBundleManager.Config = JsonConvert.DeserializeObject<AssetBundleConfig>( text );
            if ( _onComplete != null ) _onComplete();
        }

        private void OnFailed( IHttpClient client, string text ) {
            LogService.Error( this, LogType.Loading, "Asset bundle config load failed: {0}", text );
            if ( _onFailed != null ) {
                _onFailed();
                return;
            }
            GlobalErrorHandler.ShowLoadingErrorPopup( StartLoad );
        }
    }
}
