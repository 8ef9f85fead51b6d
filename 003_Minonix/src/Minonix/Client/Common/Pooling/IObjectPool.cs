/*
 * Hands out GameObjects, takes them back, and exposes the pooled objects as a list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Common.Pooling
{
    public interface IObjectPool
    {
        List<GameObject> Objects { get; }

        GameObject GetObject();
        void ReleaseObject(GameObject obj);
    }
}
