/*
 * Pans and zooms a camera from mouse or one-finger drag, two-finger pinch and the scroll wheel,
 * keeping it inside a box. Awake turns the serialized zone centre and size into lower and upper
 * corners. Update runs UpdateMove before UpdateZoom each frame. Each keeps a target offset and a
 * current offset, eases the current one toward the target with SmoothDamp, moves the transform by
 * the per-frame difference, and then calls ClampPosition.
 */
using JetBrains.Annotations;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraControllerNew : MonoBehaviour
{
	private Transform _transform;

	[SerializeField] private Vector3 _moveZoneSize = Vector3.one;
	
	[SerializeField] private Vector3 _moveZonePosition = Vector3.zero;
	
	private float _moveSensitivity = 0.03f;
	
	private Vector3 _moveEndShift;

	private Vector3 _moveCurShift;

	private Vector3 _moveVelocity = Vector3.zero;

	private Vector3 _lastMousePos;
	
	private bool _isMove;

	private bool _isZoom;

	private float _zoomEndShift;

	private float _zoomCurShift;

	private float _zoomVelocity;

	private Vector3 _upperMoveZoneBounds;

	private Vector3 _lowerMoveZoneBounds;

	#region methods

	private void Awake()
	{
		GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;

		_transform = gameObject.transform;
		
		// Each corner is the centre plus or minus half the size on each axis. For centre (0,5,0)
		// and size (10,4,10) the lower corner is (-5,3,-5) and the upper corner is (5,7,5).
		_upperMoveZoneBounds		= new Vector3
			(
				_moveZonePosition.x + _moveZoneSize.x / 2,
				_moveZonePosition.y + _moveZoneSize.y / 2,
				_moveZonePosition.z + _moveZoneSize.z / 2
			);
		_lowerMoveZoneBounds		= new Vector3
			(
				_moveZonePosition.x - _moveZoneSize.x / 2,
				_moveZonePosition.y - _moveZoneSize.y / 2,
				_moveZonePosition.z - _moveZoneSize.z / 2
			);
	}
	
	private void Update()
	{
		UpdateMove();
		UpdateZoom();
	}

	private void UpdateMove()
	{
		// A new press, or one finger lifting from a two-finger pinch, starts a fresh pan. Both
		// offsets restart at zero, and the reference point moves to the pointer still down, so the
		// view does not jump.
		if(Input.GetMouseButtonDown(0) || ( Input.touchCount == 2 &&
		                                    ( Input.GetTouch(0).phase == TouchPhase.Ended ||
		                                      Input.GetTouch(1).phase == TouchPhase.Ended ) ) )
		{
			_moveEndShift = Vector3.zero;
			_moveCurShift = Vector3.zero;
			if (Input.touchCount < 2)
			{
				_lastMousePos = Input.mousePosition;
			}
			else
			{
				_lastMousePos = Input.GetTouch(0).phase != TouchPhase.Ended ? 
								 Input.GetTouch(0).position :
								 Input.GetTouch(1).position; 
			}
		}
		
		if(Input.GetMouseButton(0) && Input.touchCount < 2)
		{
			Vector3 delta;
			if(Input.touchCount == 0)
			{
				delta = Input.mousePosition - _lastMousePos;
				_lastMousePos = Input.mousePosition;
			}
			else
			{
				delta = Input.GetTouch (0).deltaPosition;
			}
			
			if (delta != Vector3.zero)
			{
				// Screen right maps to world -x and screen up maps to world -z, with no change in
				// height, so the scene follows the pointer.
				delta.x = -delta.x;
				delta.z = -delta.y;
				delta.y = 0;
				
				// Pan distance scales with the current height divided by the lower y bound, so
				// this expects a nonzero lower bound.
				_moveEndShift += delta *_moveSensitivity * (_transform.position.y/_lowerMoveZoneBounds.y);
				_isMove = true;
			}
		}
		if (_isMove)
		{
			// Uses a 0.1 s smoothing time. Translate applies only this frame's step (mCS minus the
			// previous offset), so the offsets stay relative to where the pan began.
			Vector3 mCS = Vector3.SmoothDamp (_moveCurShift, _moveEndShift, ref _moveVelocity, 0.1f);
			_transform.Translate (mCS - _moveCurShift, Space.World);
			_moveCurShift = mCS;
			// The pan ends once the remaining gap is within 0.01 units (1e-4 squared). Velocity is
			// zeroed so the next pan starts from rest.
			if ((_moveEndShift - _moveCurShift).sqrMagnitude <= 1.0e-4f) 
			{
				_isMove = false;
				_moveVelocity = Vector3.zero;
			}
			
			ClampPosition ();
		}
	}
	
	private void UpdateZoom()
	{
		if( Input.touchCount >= 2 )
		{
			// On the frame the second finger lands, the zoom state is only reset, because that
			// finger has no meaningful previous position yet.
			if (Input.GetTouch(1).phase == TouchPhase.Began)
			{
				_zoomEndShift = 0;
				_zoomCurShift = 0;
				_zoomVelocity = 0;
			}
			else
			{
				Touch t1 = Input.GetTouch(0);
				Touch t2 = Input.GetTouch(1);
				
				Vector2 t1PrevScreenPos = t1.position - t1.deltaPosition;
				Vector2 t2PrevScreenPos = t2.position - t2.deltaPosition;
				
				float prevDist = (t1PrevScreenPos - t2PrevScreenPos).magnitude;
				
				float curDist = (t1.position - t2.position).magnitude;
				
				// This is positive when the fingers close. Spreading them by 20 px gives -20,
				// which raises the target by 2 times the height ratio.
				float dist = prevDist - curDist;
				
				_isZoom = true;
				_zoomEndShift -= dist * 0.1f * (_transform.position.y / _lowerMoveZoneBounds.y);
			}
		}
		
		
		float delta = Input.GetAxis("Mouse ScrollWheel");
		
		// Wheel values of 0.05 or less in size are ignored. Larger ones move the target 50 units
		// per wheel unit, scaled by height.
		if(Mathf.Abs(delta) > 0.05)
		{
			_zoomEndShift = _zoomEndShift + delta * 50 * (_transform.position.y / _lowerMoveZoneBounds.y);
			_isZoom = true;
		}
		
		if (_isZoom)
		{
			Vector3 prevPos = _transform.position;
			float zCS= Mathf.SmoothDamp (_zoomCurShift, _zoomEndShift, ref _zoomVelocity, 0.1f);
			// Zoom moves along the camera's own forward axis, so a tilted camera also changes
			// height. A step that leaves the y range is undone before clamping.
			_transform.Translate ( 0, 0, zCS - _zoomCurShift, Space.Self );
			_zoomCurShift = zCS;
			if ( _transform.position.y > _upperMoveZoneBounds.y ||
			     _transform.position.y < _lowerMoveZoneBounds.y  )
			{
				_transform.position = prevPos;
			}
			ClampPosition();
		}
	}
	
	private void ClampPosition()
	{
		_transform.position = new Vector3(
			Mathf.Clamp(_transform.position.x, _lowerMoveZoneBounds.x, _upperMoveZoneBounds.x),
			Mathf.Clamp(_transform.position.y, _lowerMoveZoneBounds.y, _upperMoveZoneBounds.y),
			Mathf.Clamp(_transform.position.z, _lowerMoveZoneBounds.z, _upperMoveZoneBounds.z));
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube( _moveZonePosition, _moveZoneSize );
	}
	
	#endregion
}
