/*
 * Spins the attached object about its Z axis each frame at an inspector-set rate in degrees per
 * second.
 */
using UnityEngine;

namespace Minonix.Client.Common
{
	public class LoadingCirle : MonoBehaviour
	{
		private			Transform		_transform;

		[SerializeField]
		private			float			_rotateSpeed			= 90.0f;

		void Start()
		{
			_transform 		= transform;
		}

		void Update()
		{
			// Scaling by deltaTime keeps the rate per second, not per frame; at 90, a full turn
			// takes four seconds.
			_transform.Rotate(0, 0, - _rotateSpeed * Time.deltaTime);
		}
	}
}
