/*
 * Keeps the map camera's orthographic size between sessions in PlayerPrefs, under a key prefixed
 * with the current environment so environments keep separate values. Start restores the stored
 * size through the OrthoCameraController on the same object, if a value exists. OnDestroy writes
 * the camera's current size and saves it, using the prefix Start built.
 */
using Minonix.Client.Core;
using UnityEngine;

namespace Minonix.Client.Map
{
	internal class CameraLastPositionSaveAndRestore : MonoBehaviour
	{
		#region constants

		private const string MapCameraOrthographicSize = "MapCameraOrthographicSize";

		#endregion
		
		#region private_fields

		[SerializeField] private Camera _camera;
		
		private OrthoCameraController _cameraController;

		private string _envPrefix; 
		
		#endregion
		
		#region methods
		
		public void Start()
		{
			_cameraController = GetComponent<OrthoCameraController>();
			
			_envPrefix = Core.Singleton.MonoSingleton<Network.AppManager>.Instance.Environment.Prefix + "_";

			if (PlayerPrefs.HasKey(_envPrefix + MapCameraOrthographicSize))
			{
				var size = PlayerPrefs.GetFloat(_envPrefix + MapCameraOrthographicSize);
				_cameraController.SetOrthographicSize(size);
			}
		}

		public void OnDestroy()
		{
			PlayerPrefs.SetFloat(_envPrefix + MapCameraOrthographicSize, _camera.orthographicSize);
			PlayerPrefs.Save();
		}

		#endregion
	}
}
