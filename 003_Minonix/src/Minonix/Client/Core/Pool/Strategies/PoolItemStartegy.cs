/*
 * Base class for chainable pool strategies: PopItem and PushItem run this instance's hook first,
 * then the wrapped strategy's, so the outermost strategy acts first.
 */
using UnityEngine;

namespace Minonix.Client.Core.Pool.Strategies
{
    public abstract class PoolItemStartegy<T> : IPoolItemStrategy<T> where T : Component, IItemPool<T>
    {
        private readonly IPoolItemStrategy<T> _strategy;

        protected PoolItemStartegy()
        {
        }

        /// <summary>
        /// For example, an ActivationItemStrategy wrapping a ContainerItemStrategy deactivates an
        /// item and then reparents it on push.
        /// </summary>
        protected PoolItemStartegy(IPoolItemStrategy<T> strategy)
        {
            _strategy = strategy;
        }

        public void PopItem(T item)
        {
            OnPopItem(item);
            if (_strategy != null)
            {
                _strategy.PopItem(item);
            }
        }

        public void PushItem(T item)
        {
            OnPushItem(item);
            if (_strategy != null)
            {
                _strategy.PushItem(item);
            }
        }

        protected abstract void OnPopItem(T item);

        protected abstract void OnPushItem(T item);
    }
}
