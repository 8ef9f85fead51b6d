using System;

namespace Heroes.Client.Network.Events
{
    public class SessionClosedEvent : EventArgs
    {
    }
}
