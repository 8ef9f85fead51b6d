/*
 * Keeps at most one object per exact type; AddObject creates objects on demand and GetObject looks
 * them up.
 */
using System;
using System.Collections.Generic;

namespace Minonix.Client.Core.Scene
{
    public class Context : IContext
    {
        private readonly Dictionary<Type, IContextObject> _contextObjects;

        protected Context()
        {
            _contextObjects = new Dictionary<Type, IContextObject>();
        }

        public T AddObject<T>() where T : IContextObject, new()
        {
            IContextObject result;

            // The existing entry wins: calling AddObject twice for the same T returns the first
            // instance.
            if (!_contextObjects.TryGetValue(typeof (T), out result))
            {
                result = new T();
                _contextObjects.Add(typeof (T), result);
            }
            return (T) result;
        }

        public void RemoveObject<T>() where T : IContextObject
        {
            _contextObjects.Remove(typeof (T));
        }

        /// <summary>
        /// Lookup uses the exact T, so an object stored under a derived type is not found through
        /// its base type; a miss returns null.
        /// </summary>
        public T GetObject<T>() where T : class, IContextObject
        {
            IContextObject contextObject;
            if (!_contextObjects.TryGetValue(typeof(T), out contextObject))
            {
                return null;
            }

            return (T)contextObject;
        }

        public void Clear()
        {
            _contextObjects.Clear();
        }
    }
}
