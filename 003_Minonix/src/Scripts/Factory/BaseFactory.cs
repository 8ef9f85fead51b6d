/*
 * Holds disposable items, such as loaders, that subclasses register. Dispose calls Dispose on
 * every non-null entry in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Scripts.Factory
{
    public class BaseFactory : IDisposable
    {
        private readonly List<IDisposable> _disposableList = new List<IDisposable>();

        public void Dispose()
        {
            for (int i = 0; i < _disposableList.Count; i++)
            {
                // Null entries are skipped, so a registration that passed null does no harm when
                // disposing.
                if (_disposableList[i] != null)
                {
                    _disposableList[i].Dispose();
                }
            }
        }

        protected void AddDisposable(IDisposable disposable)
        {
            _disposableList.Add(disposable);
        }
    }
}
