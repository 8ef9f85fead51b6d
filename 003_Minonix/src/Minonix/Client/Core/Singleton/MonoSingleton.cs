using System;
using UnityEngine;

namespace Minonix.Client.Core.Singleton
{
    /// <summary>
    /// One instance per type, kept across scene loads. Instance takes the one in the scene, else
    /// instantiates the [SingletonPrefab] prefab, else makes a new object named after the type.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private static bool _isQuitting;

        public static T Instance
        {
            get
            {
                // Nothing is created while the application shuts down, so Instance is null then.
                if (_instance != null || _isQuitting)
                {
                    return _instance;
                }

                _instance = FindObjectOfType<T>();
                if (_instance != null)
                {
                    return _instance;
                }

                var prefab = (SingletonPrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(SingletonPrefabAttribute));
                if (prefab != null)
                {
                    var loaded = Resources.Load<T>(prefab.Path);
                    if (loaded != null)
                    {
                        Instantiate(loaded);
                    }
                }

                // Awake of the new object sets _instance.
                if (_instance == null)
                {
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnReleaseResource()
        {
        }

        private void Awake()
        {
            // A second copy (e.g. the scene's own after a reload) removes itself.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this as T;
            DontDestroyOnLoad(gameObject);
            OnAwake();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void OnApplicationQuit()
        {
            _isQuitting = true;
        }

        private void OnDestroy()
        {
            if (_instance != this)
            {
                return;
            }

            OnReleaseResource();
            _instance = null;
        }
    }
}
