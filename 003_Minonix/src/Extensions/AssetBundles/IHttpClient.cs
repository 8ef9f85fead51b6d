/*
 * A disposable download that starts with Load, reports Progress through one event and signals
 * completion through another.
 */
using System;

namespace Extensions.AssetBundles
{
    public interface IHttpClient : IDisposable
    {
        event Action<IHttpClient, float> ProgressChangedEventHandler;
        event Action<IHttpClient> OnDownloadFinished;

        float Progress { get; }

        void Load();
    }
}
