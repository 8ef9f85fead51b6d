/*
 * Drives a map camera: held drag pans it at once within a rectangle, and the wheel or a pinch sets
 * a target z that is applied by moving along the camera's forward axis. Awake also clamps the
 * starting height to the serialized range. It turns every object on the sprite layer to the
 * camera's pitch. Update runs Move, then Zoom. The _isZooming flag links the two: any drag clears
 * it, and zoom steps apply only while it is set.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Map
{
	[AddComponentMenu("Minonix/Map/CameraController")]
	[RequireComponent (typeof(Camera))]
	public class CameraController : MonoBehaviour
	{
		#region constants

		private const float ZOOM_SPEED = 120.0f;

		#endregion

		#region private_fields

		[SerializeField] private LayerMask _spritesLayer;

		[SerializeField] private float _moveSensitivity = 1;
		
		[SerializeField] private float _minHeight = 1;
		
		[SerializeField] private float _maxHeight = 7;
		
		private Transform _transform;
		
		private Vector3 _oldMousePos  = Vector3.zero;
		
		private Vector3 _endMovePos;
		
		private float _endZoomZ;

		private bool _isZooming;
	
		[SerializeField] private float _wheelZoomStep = 1.0f;

		[SerializeField]private Vector2 _moveRange = new Vector2(10f, 10f);
		
		#endregion
		
		#region MonoBehaviour_methods

		private void Awake()
		{		
			_transform = transform;
			
				// Pulls the starting height into the range from _minHeight to _maxHeight before
				// any input is read.
				if(_transform.position.y > _maxHeight)
				{
					_transform.position = new Vector3(
						_transform.position.x,
						_maxHeight,
						_transform.position.z );
				}
				if(_transform.position.y < _minHeight)
				{
					_transform.position = new Vector3(
						_transform.position.x,
						_minHeight,
						_transform.position.z );
				}
			
			_endZoomZ = _transform.position.z;
			
			// Searches every Transform in the scene. Objects whose layer bit is set in the mask
			// get the camera's x angle, with y and z zeroed.
			foreach(Transform t in FindObjectsOfType<Transform>())
			{
				if((_spritesLayer.value & 1 << t.gameObject.layer ) == 0 )
				{
					continue;
				}
				
				t.transform.eulerAngles = new Vector3(
					_transform.eulerAngles.x,
					0.0f,
					0.0f
					);
			}
		}
		
		private void Update()
		{
			Move();
			Zoom();
		}
		
		#endregion
		
		#region methods
	
		private void Move()
		{
			if(Input.touchCount < 2 && Input.GetMouseButtonDown(0))
			{
				_isZooming = false;
				_oldMousePos = Input.mousePosition;
			}
			if(Input.touchCount < 2 && Input.GetMouseButton(0))
			{
				_isZooming = false;

				Vector3 delta;
				
				if(Input.touchCount > 0)
				{
					delta = Input.GetTouch(0).deltaPosition;
				}
				else
				{
					delta = Input.mousePosition - _oldMousePos;
					_oldMousePos = Input.mousePosition;
				}

				// Screen right maps to world -x and screen up maps to world -z, so the map follows
				// the pointer.
				delta.x = -delta.x;
				delta.z = -delta.y;	
				delta.y = 0;
				
				// Pan scales with height over max height. With a max of 7, a drag at height 3.5
				// moves half as far as one at the top.
				_endMovePos = _transform.position + delta * _moveSensitivity * (_transform.position.y/_maxHeight);
				
				// x is clamped to ±_moveRange.x and z to ±_moveRange.y. The new position is
				// applied with no smoothing.
				_endMovePos = new Vector3(
					Mathf.Clamp(_endMovePos.x, -_moveRange.x, _moveRange.x),
					_endMovePos.y,
					Mathf.Clamp(_endMovePos.z, -_moveRange.y, _moveRange.y)
					);

				
				_transform.position = _endMovePos;
			}
		}
		
		private void Zoom()
		{
			float delta = Input.GetAxis("Mouse ScrollWheel");
			
			if(Mathf.Abs(delta) > 0.05)
			{
				_isZooming = true;
				_endZoomZ = _transform.position.z + delta * 10f * _wheelZoomStep;
			}
			
			if(Input.touchCount >= 2)
			{
				Touch t1 = Input.GetTouch(0);
				Touch t2 = Input.GetTouch(1);
				
				Vector2 t1_prev_screen_pos= t1.position - t1.deltaPosition;
				Vector2 t2_prev_screen_pos = t2.position - t2.deltaPosition;
				
				float prev_dist = (t1_prev_screen_pos - t2_prev_screen_pos).magnitude;

				float cur_dist = (t1.position - t2.position).magnitude;
				
				float dz = (prev_dist - cur_dist);
				
				// Pinch changes of 2 px or less are ignored. On a 1200 px tall screen, spreading
				// the fingers 30 px gives dz = -30, so the target z becomes z + 3.
				if(Mathf.Abs(dz) > 2f)
				{
					_endZoomZ = _transform.position.z - ZOOM_SPEED / Screen.height * dz;
				}

				if(_isZooming)
				{
					Vector3 prevPos = _transform.position;

					_transform.Translate(0f, 0f, _endZoomZ - _transform.position.z);

					Vector3 pos = _transform.position;

					// A step is undone if it leaves the height range or the move rectangle.
					if(pos.y > _maxHeight || pos.y < _minHeight ||
					   pos.x < -_moveRange.x || pos.x > _moveRange.x ||
					   pos.z < -_moveRange.y || pos.z > _moveRange.y)
					{
						_transform.position = prevPos;
					}
				}

				// Set after the step, so the first frame of a pinch only computes a target and
				// later frames apply it.
				_isZooming = true;
			}
		}

		#endregion
	}

}
