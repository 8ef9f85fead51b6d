/*
 * Downloads the resx localization text for the current language and hands it back as the action's
 * Result. OnExecute fills the URL template with App.Instance.Settings.CurrentLanguage and starts a
 * DownloadFileClient, whose progress is forwarded to the action. On failure it logs the error and
 * offers OnExecute again through the loading error popup.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Extensions.AssetBundles;
using Extensions.AssetBundlesApi.Loader.Data;
using HeroesOfPuzzleStone;
using Statics;

namespace Minonix.Client.Actions
{
    public class LoadLanguageAction : Minonix.Client.Utils.ActionQueue.Action
    {
        private readonly LoadFileConfig _fileConfig;

        private IHttpClient _client;

        public LoadLanguageAction()
            : this(string.Empty, string.Empty, null, null)
        {
        }

        public LoadLanguageAction(string url, string hash, Action<float> progressChanged, Action<object> completed)
            : base(progressChanged)
        {
            _fileConfig = new LoadFileConfig
            {
                Url = url,
                MemoryHash = hash,
                UnpackExtension = "resx"
            };

            CompleteEvent += completed;
        }

        protected override void OnExecute()
        {
            // Detaching the old client's progress handler stops a previous attempt from reporting
            // into this action after a retry.
            if (_client != null)
            {
                _client.ProgressChangedEventHandler -= OnClientProgressChanged;
            }

            // string.Format fills placeholders such as {0} in the URL with the current language,
            // and the formatted URL is stored back into _fileConfig before the client is created
            // from it.
            _fileConfig.Url = string.Format(_fileConfig.Url, App.Instance.Settings.CurrentLanguage);
            _client = new DownloadFileClient(_fileConfig, OnLoadSucceed, OnLoadFailed);
            _client.ProgressChangedEventHandler += OnClientProgressChanged;
            _client.Load();
        }

        protected override void OnComplete()
        {
            OnProgressChanged(1.0f);
        }

        private void OnClientProgressChanged(IHttpClient client, float progress)
        {
            OnProgressChanged(progress);
        }

        private void OnLoadSucceed(IHttpClient client, DownloadFileInfo fileInfo)
        {
            // Empty text leaves Result unset but still completes, so callers must handle a missing
            // result.
            if (!string.IsNullOrEmpty(fileInfo.Text))
            {
                Result = fileInfo.Text;
            }

            Complete();
        }

        private void OnLoadFailed(IHttpClient client, string localization)
        {
            LogService.Log(this, LogType.Loading, "UI localization load failed: ", localization);
            GlobalErrorHandler.ShowLoadingErrorPopup(OnExecute);
        }
    }
}
