/*
 * Keeps a map mission item the same size on screen as an orthographic camera zooms, and loads the
 * battle scene when the item is clicked. The scale is the current orthographic size divided by the
 * size at Awake. Starting at 5 and zooming out to 10 doubles the item's x and y scale, while z
 * stays 1.
 */
using Minonix.Client.Core.Singleton;
using Minonix.Client.Scene;
using UnityEngine;

namespace Minonix.Client.Map
{
    [AddComponentMenu("Minonix/Map/MissionItem")]
    public class MissionItem : MonoBehaviour
    {
        #region private_fields

        private Transform _transform;

        private float _defaultCameraOrthoSize;

        private Camera _camera;

        private Vector3 _defaulScale;

        private float _scale;

        #endregion

        #region methods

        private void Awake()
        {
            _transform = transform;

            _camera = Camera.main;

            _defaultCameraOrthoSize = _camera.orthographicSize;

            _defaulScale = _transform.localScale;
        }
		
        private void Update()
        {
            _scale = _camera.orthographicSize / _defaultCameraOrthoSize;

            _transform.localScale = new Vector3(_scale * _defaulScale.x, _scale * _defaulScale.y, 1.0f);
        }
		
        /// <summary>
        /// Unity calls this only when the press and release both land on this object's collider.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            MonoSingleton<SceneLoader>.Instance.LoadScene("Battle");
        }

        #endregion
    }
}
