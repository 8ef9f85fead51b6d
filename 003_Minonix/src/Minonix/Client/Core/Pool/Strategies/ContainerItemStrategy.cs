/*
 * Pool strategy that moves returned items under a given GameObject and leaves the parent unchanged
 * when an item is handed out.
 */
using UnityEngine;

namespace Minonix.Client.Core.Pool.Strategies
{
    public class ContainerItemStrategy<T> : PoolItemStartegy<T> where T : Component, IItemPool<T>
    {
        private readonly GameObject _container;

        public ContainerItemStrategy(GameObject container) : this(container, null)
        {
        }

        public ContainerItemStrategy(GameObject container, IPoolItemStrategy<T> strategy) : base(strategy)
        {
            _container = container;
        }

        protected override void OnPopItem(T item)
        {
        }

        protected override void OnPushItem(T item)
        {
            // A null container skips reparenting; setting the parent this way keeps the item's
            // world position.
            if (_container != null)
            {
                item.transform.parent = _container.transform;
            }
        }
    }
}
