using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using Extensions.AssetBundles;
using Extensions.AssetBundlesApi.Loader.Data;

namespace HeroesOfPuzzleStone {
    /// <summary>
    /// Downloads a packed (zip) file and reads its entry with the configured extension as text.
    /// The hash is the MD5 of the download; when it equals the hash of the copy in memory, or the
    /// body is empty, the text is left empty.
    /// </summary>
    public class DownloadFileClient : IHttpClient {
        private readonly LoadFileConfig _config;
        private readonly DownloadFileSuccess _succeed;
        private readonly DownloadFileFail _failed;
        private HttpClient _client;

        public DownloadFileClient( LoadFileConfig config, DownloadFileSuccess succeed, DownloadFileFail failed ) {
            _config = config;
            _succeed = succeed;
            _failed = failed;
        }

        public event Action<IHttpClient, float> ProgressChangedEventHandler;
        public event Action<IHttpClient> OnDownloadFinished;

        public float Progress {
            get { return _client == null ? 0f : _client.Progress; }
        }

        public void Load() {
            _client = new HttpClient( _config.Url, OnLoaded, OnFailed );
            _client.ProgressChangedEventHandler += ( client, progress ) => {
                if ( ProgressChangedEventHandler != null ) ProgressChangedEventHandler( this, progress );
            };
            _client.Load();
        }

        public void Dispose() {
            if ( _client != null ) _client.Dispose();
        }

        private void OnLoaded( IHttpClient client, string text, byte[] bytes, Dictionary<string, string> headers ) {
            var fileInfo = new DownloadFileInfo { Hash = GetHash( bytes ) };
            if ( bytes.Length > 0 && fileInfo.Hash != _config.MemoryHash ) {
                fileInfo.Text = Unpack( bytes );
            }

            if ( OnDownloadFinished != null ) OnDownloadFinished( this );
            if ( _succeed != null ) _succeed( this, fileInfo );
        }

        private void OnFailed( IHttpClient client, string text ) {
            if ( OnDownloadFinished != null ) OnDownloadFinished( this );
            if ( _failed != null ) _failed( this, text );
        }

        private string Unpack( byte[] bytes ) {
            using ( var archive = new ZipArchive( new MemoryStream( bytes ), ZipArchiveMode.Read ) ) {
                var entry = archive.Entries.First( e => e.Name.EndsWith( "." + _config.UnpackExtension, StringComparison.OrdinalIgnoreCase ) );
                using ( var reader = new StreamReader( entry.Open() ) ) {
                    return reader.ReadToEnd();
                }
            }
        }

        private static string GetHash( byte[] bytes ) {
            using ( var md5 = MD5.Create() ) {
                return BitConverter.ToString( md5.ComputeHash( bytes ) ).Replace( "-", string.Empty ).ToLower();
            }
        }
    }
}
