/*
 * A list of pooled items that is filled with keyed data, one item or many at once, and can be
 * cleared.
 */
using System.Collections.Generic;

namespace PooledList
{
    public interface IPooledList<T, U> where T : IPooledItem<U> where U : IPooledListData
    {
        void AddData(IEnumerable<U> data);
        void AddData(U dataItem);
        void Clear();
    }
}
