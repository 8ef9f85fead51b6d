/*
 * Wraps a success and a failure callback. Whichever of Succeed or Failed is called first runs its
 * callback, then both are cleared, so every later call does nothing.
 */
using System;

namespace Minonix.Client.Core.AsyncToken
{
    public class Responder
    {
        private Action<object> _succeed;
        private Action<object> _failed;

        public Responder(Action<object> succeed, Action<object> failed)
        {
            _succeed = succeed;
            _failed = failed;
        }

        public void Succeed(object succeed)
        {
            if (_succeed != null) _succeed(succeed);
            _succeed = null;
            _failed = null;
        }

        public void Failed(object failed)
        {
            if (_failed != null) _failed(failed);
            _succeed = null;
            _failed = null;
        }
    }
}
