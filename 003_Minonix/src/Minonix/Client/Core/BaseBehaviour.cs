/*
 * Caches the component's GameObject and Transform in Awake, and forwards Unity's lifecycle
 * messages to protected virtual hooks, mapping OnDestroy to OnReleaseResources. Subclasses
 * override the hooks and do not declare the Unity messages themselves, because that would hide
 * these private ones.
 */
using UnityEngine;

namespace Minonix.Client.Core
{
    public abstract class BaseBehaviour : MonoBehaviour
    {
        #region Properties

        public GameObject GameObject { get; private set; }
        public Transform Transform { get; private set; }

        #endregion

        #region Virtuals

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        protected virtual void OnLateUpdate()
        {
        }

        protected virtual void OnReleaseResources()
        {
        }

        #endregion

        #region Lifecycle

        private void Awake()
        {
            // Cached before OnAwake so overrides can use GameObject and Transform from their first
            // hook; both are null before Awake.
            GameObject = gameObject;
            Transform = transform;
            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void LateUpdate()
        {
            OnLateUpdate();
        }

        private void OnDestroy()
        {
            OnReleaseResources();
        }

        #endregion
    }
}
