/*
 * Starts loading and then calls back with the loader itself and a string.
 */
using System;

namespace Minonix.Client.Core.Services
{
    public interface IDataLoader
    {
        void StartLoading(Action<IDataLoader, string> completeCallback);
    }
}
