using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Common.Pooling
{
    /// <summary>
    /// Copies of a prefab made up front (size of them) and reused: onCreate runs on each new copy,
    /// onGet when one is taken, onRelease when it comes back. When all are taken, another copy is
    /// made.
    /// </summary>
    public class ObjectPool : IObjectPool
    {
        private readonly GameObject _prefab;
        private readonly Action<GameObject> _onCreate;
        private readonly Action<GameObject> _onGet;
        private readonly Action<GameObject> _onRelease;
        private readonly Stack<GameObject> _free = new Stack<GameObject>();

        public ObjectPool(GameObject prefab, int size, Action<GameObject> onCreate, Action<GameObject> onGet, Action<GameObject> onRelease)
        {
            _prefab = prefab;
            _onCreate = onCreate;
            _onGet = onGet;
            _onRelease = onRelease;
            Objects = new List<GameObject>();
            for (int i = 0; i < size; i++)
            {
                _free.Push(Create());
            }
        }

        public List<GameObject> Objects { get; private set; }

        public GameObject GetObject()
        {
            var obj = _free.Count > 0 ? _free.Pop() : Create();
            if (_onGet != null) _onGet(obj);
            return obj;
        }

        public void ReleaseObject(GameObject obj)
        {
            if (_onRelease != null) _onRelease(obj);
            _free.Push(obj);
        }

        private GameObject Create()
        {
            var obj = Object.Instantiate(_prefab);
            Objects.Add(obj);
            if (_onCreate != null) _onCreate(obj);
            return obj;
        }
    }
}
