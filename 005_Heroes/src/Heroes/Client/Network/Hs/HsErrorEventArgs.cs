using System;

namespace Heroes.Client.Network.Hs
{
    internal class HsErrorEventArgs : EventArgs
    {
        public HsErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
