/*
 * Carries one raw received payload, as bytes, from the session to client handlers.
 */
using System;

namespace Heroes.Client.Network.Events
{
    public class SessionMessageEvent : EventArgs
    {
        public SessionMessageEvent(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
