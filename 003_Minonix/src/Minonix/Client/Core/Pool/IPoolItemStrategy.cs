/*
 * Hooks for when an item is popped from or pushed back into a pool; T is contravariant.
 */
using UnityEngine;

namespace Minonix.Client.Core.Pool
{
    public interface IPoolItemStrategy<in T> where T : Component, IItemPool<T>
    {
        void PopItem(T item);
        void PushItem(T item);
    }
 
}
