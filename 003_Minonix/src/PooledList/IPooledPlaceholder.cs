/*
 * A slot with a RectTransform that takes an item from the pool and hands an item back given the
 * pool's transform.
 */
using UnityEngine;

namespace PooledList
{
    public interface IPooledPlaceholder<T, U> where T : IPooledItem<U> where U : IPooledListData
    {
        RectTransform RectTransform { get; }

        void AddFromPool(T item);

        T ReturnToPool(RectTransform poolTransform);
    }
}
