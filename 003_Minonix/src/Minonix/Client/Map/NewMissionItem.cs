/*
 * Works like the map mission item, scaling with the camera's orthographic size. It uses
 * EventSystem pointer events and treats a release within 4 px of the press as a tap, which loads
 * the battle scene. A drag across the map, such as one of 10 px, does not start a battle.
 */
using Minonix.Client.Core.Singleton;
using Minonix.Client.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Minonix.Client.Map
{
    public class NewMissionItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        #region private_fields

        private Transform _transform;

        private float _defaultCameraOrthoSize;

        private Camera _camera;

        private Vector3 _defaulScale;

        private float _scale;

        private Vector2 _pointerDownPos;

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

        public void OnPointerDown(PointerEventData eventData)
        {
            _pointerDownPos = eventData.position;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            var distance = Vector2.Distance(_pointerDownPos, eventData.position);
            if(distance < 4.0f)
            {
                MonoSingleton<SceneLoader>.Instance.LoadScene("Battle");
            }
        }

        #endregion
    }
}
