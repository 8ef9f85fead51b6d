using System;

namespace Heroes.Client.Network.Events
{
    public class SessionErrorEvent : EventArgs
    {
        public SessionErrorEvent(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
