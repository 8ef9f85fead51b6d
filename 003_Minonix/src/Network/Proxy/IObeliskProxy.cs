/*
 * Disposable proxy that requests an obelisk item by int or ObjectId identifier, reporting through
 * success or fail callbacks.
 */
using System;
using Motor.Protocol.Messages;
using Motor.Shared;

namespace Network.Proxy {
    public interface IObeliskProxy : IDisposable {
        void GetObeliskItem( int obeliskId, Action<DrawObeliskSuccess> succeed, Action<DrawObeliskFail> failed );

        void GetObeliskItem( ObjectId obeliskId,
            Action<DrawObeliskSuccess> succeed,
            Action<DrawObeliskFail> failed );
    }
}
