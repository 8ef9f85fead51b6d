using System;

namespace Heroes.Client.Network.Events
{
    public class SessionOpenedEvent : EventArgs
    {
    }
}
