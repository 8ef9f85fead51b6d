/*
 * A pooled-list data item whose Key holds the integer given to the constructor, stored as an
 * object.
 */
using System;
using UnityEngine;

namespace PooledList
{
    public class PooledData : IPooledListData
    {
        public PooledData(Int32 key)
        {
            Key = key;
        }

        public object Key { get; set; }
    }
}
