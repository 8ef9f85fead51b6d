/*
 * The constraint makes T a component that is itself an IItemPool<T>, so each item carries its own
 * expandable pool.
 */
using UnityEngine;

namespace Minonix.Client.Core.Pool
{
    public interface IItemPool<T> where T : Component, IItemPool<T>
    {
        ExpandablePoolItems<T> ExpandablePool { get; set; }

        void RemoveObject();
        void Init();
    }
}
