/*
 * Spins its GameObject continuously around a serialized axis, caching the Transform in Awake so
 * each Update can rotate it by a time-scaled angle.
 */
using UnityEngine;

namespace Minonix.Client.Map
{
    /// <summary>
    /// Rotate around an aritrary axis at a given speed
    /// </summary>
    [AddComponentMenu("Minonix/Map/Rotation")]
    public class Rotation : MonoBehaviour
    {
        private Transform _transform;
        [SerializeField] private Vector3 _rotationAxis = Vector3.up;
        [SerializeField] private float _rotationSpeed = 10f;

        #region MonoBehaviour methods

        private void Awake()
        {
            _transform = transform;
        }

        private void Update()
        {
            // The angle is in degrees and the axis is local space, so at 10 degrees per second and
            // 60 frames per second each frame turns about 0.17 degrees.
            _transform.Rotate(_rotationAxis, _rotationSpeed * Time.deltaTime);
        }

        #endregion
    }
}
