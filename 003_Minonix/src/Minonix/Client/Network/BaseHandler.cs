/*
 * Base for message handlers: both Handle overloads end in the typed Process. The object overload
 * casts directly, while the JSON overload deserializes first and logs, rather than rethrows, any
 * exception from parsing or from Process.
 */
using System;
using Indigo.Network.Shared;
using UnityEngine;

namespace Minonix.Client.Network
{
    public abstract class BaseHandler<T> : IHandler where T : class, IMessage
    {
        protected abstract void Process(T message);
        
        public void Handle(object message)
        {
            this.Process((T)message);
        }

        public void Handle(string json)
        {
            try
            {
                T message = JsonHelper.Deserialize<T>(json);
                this.Process(message);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }
}
