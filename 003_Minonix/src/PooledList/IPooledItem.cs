/*
 * A pooled list item that carries a key and accepts data of its typed kind.
 */
using UnityEngine;

namespace PooledList
{
    public interface IPooledItem<T> where T : IPooledListData
    {
        object Key { get; }
        void SetData(T data);
    }
}
