using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts.Common;
using Extensions.AssetBundles;
using Minonix.Client.Core.Singleton;
using Newtonsoft.Json;
using UnityEngine;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// HTTP GET, or POST of data as a JSON body. Each try waits at most waitTime milliseconds; after
    /// retryCount failed tries the fail callback gets the last error. Callbacks run on the main
    /// loop, from a coroutine of the GlobalCoroutineRunner.
    /// </summary>
    public class HttpClient : IHttpClient {
        private static readonly System.Net.Http.HttpClient Client = new System.Net.Http.HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly string _url;
        private readonly object _data;
        private readonly SuccessEventHandler _succeed;
        private readonly DownloadFileFail _failed;
        private readonly int _retryCount;
        private readonly float _waitTime;
        private Coroutine _coroutine;

        public HttpClient( string url, SuccessEventHandler succeed, DownloadFileFail failed, int retryCount = 3, float waitTime = 30000f )
            : this( url, null, succeed, failed, retryCount, waitTime ) {
        }

        public HttpClient( string url, object data, SuccessEventHandler succeed, DownloadFileFail failed, int retryCount = 3, float waitTime = 30000f ) {
            _url = url;
            _data = data;
            _succeed = succeed;
            _failed = failed;
            _retryCount = retryCount;
            _waitTime = waitTime;
        }

        public event Action<IHttpClient, float> ProgressChangedEventHandler;
        public event Action<IHttpClient> OnDownloadFinished;

        public float Progress { get; private set; }

        public void Load() {
            _coroutine = MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine( LoadRoutine() );
        }

        public void Dispose() {
            if ( _coroutine != null && MonoSingleton<GlobalCoroutineRunner>.Instance != null ) {
                MonoSingleton<GlobalCoroutineRunner>.Instance.StopCoroutine( _coroutine );
            }
            _coroutine = null;
        }

        private IEnumerator LoadRoutine() {
            string error = null;
            int attempt = 0;
            do {
                var task = Send();
                while ( !task.IsCompleted ) {
                    yield return null;
                }

                if ( task.Exception != null ) {
                    error = task.Exception.GetBaseException().Message;
                    Debug.LogWarning( string.Format( "HTTP {0} failed (try {1}): {2}", _url, attempt + 1, error ) );
                    continue;
                }

                _coroutine = null;
                Progress = 1f;
                if ( ProgressChangedEventHandler != null ) ProgressChangedEventHandler( this, Progress );
                if ( OnDownloadFinished != null ) OnDownloadFinished( this );
                var response = task.Result;
                if ( _succeed != null ) _succeed( this, Encoding.UTF8.GetString( response.Key ), response.Key, response.Value );
                yield break;
            } while ( ++attempt < _retryCount );

            _coroutine = null;
            if ( OnDownloadFinished != null ) OnDownloadFinished( this );
            if ( _failed != null ) _failed( this, error );
        }

        private async Task<KeyValuePair<byte[], Dictionary<string, string>>> Send() {
            using ( var timeout = new CancellationTokenSource( TimeSpan.FromMilliseconds( _waitTime ) ) ) {
                var request = new HttpRequestMessage( _data == null ? HttpMethod.Get : HttpMethod.Post, _url );
                if ( _data != null ) {
                    request.Content = new StringContent( JsonConvert.SerializeObject( _data ), Encoding.UTF8, "application/json" );
                }

                using ( var response = await Client.SendAsync( request, timeout.Token ) ) {
                    response.EnsureSuccessStatusCode();
                    var bytes = await response.Content.ReadAsByteArrayAsync( timeout.Token );
                    var headers = response.Headers.Concat( response.Content.Headers )
                        .ToDictionary( h => h.Key, h => string.Join( ",", h.Value ) );
                    return new KeyValuePair<byte[], Dictionary<string, string>>( bytes, headers );
                }
            }
        }
    }
}
