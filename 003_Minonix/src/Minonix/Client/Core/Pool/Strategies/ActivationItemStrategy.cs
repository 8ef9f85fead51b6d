/*
 * Pool strategy that activates an item's GameObject when it leaves the pool and deactivates it
 * when it goes back.
 */
using UnityEngine;

namespace Minonix.Client.Core.Pool.Strategies
{
    public class ActivationItemStrategy<T> : PoolItemStartegy<T> where T : Component, IItemPool<T>
    {
        public ActivationItemStrategy()
        {
        }

        /// <summary>
        /// Wraps another strategy, which runs after this one.
        /// </summary>
        public ActivationItemStrategy(IPoolItemStrategy<T> strategy)
            : base(strategy)
        {
        }

        protected override void OnPopItem(T item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnPushItem(T item)
        {
            item.gameObject.SetActive(false);
        }
    }
}
