/*
 * Drives an orthographic map camera from mouse drags, one-finger touch drags, two-finger pinches
 * and the scroll wheel, and keeps its centre inside a rectangular view zone. Each frame, input
 * adds to a target offset for pan (_moveEndShift) and for zoom (_zoomEndOrthoSizeDelta).
 * SmoothDamp eases the applied offset toward that target. UpdateMoveZone then runs before
 * ClampPosition, because the allowed area shrinks as the orthographic size grows. In tutorial mode
 * only one gesture is processed, and OnZoom or OnMove is raised when it completes; the public
 * MoveOn, SetViewZone and SetOrthographicSize methods clamp against the same bounds.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Minonix.Client.Map
{
	[RequireComponent(typeof(Camera))]
	public class OrthoCameraController : MonoBehaviour
	{
		/// <summary>
		/// _viewZoneSize and _viewZonePosition give the world rectangle the visible area must stay
		/// inside; the camera centre is limited to this rectangle shrunk by the current view
		/// extents.
		/// </summary>
		[HeaderAttribute("View Zone")]
		[SerializeField] private Vector2 _viewZoneSize = Vector2.one;
		[SerializeField] private Vector2 _viewZonePosition = Vector2.zero;
		[HeaderAttribute("Zoom")]
		[SerializeField] private float _minOrthoSize = 5f;
		[SerializeField] private float _maxOrthoSize = 15f;
		[HeaderAttribute("Move")]
		[SerializeField] private GameObject _menuHeightPoint;
		[SerializeField] private Camera _menuCamera;
		private float _moveSensitivity = 0.03f;
		private float _zoomSensitivity = 0.03f;
		[SerializeField] private bool _showViewZoneGizmo;

		private Transform _transform;
		/// <summary>
		/// _moveEndShift is the total pan requested since the last press and _moveCurShift is the
		/// part already applied; SmoothDamp closes the gap, carrying speed in _moveVelocity.
		/// </summary>
		private Vector3 _moveEndShift;
		private Vector3 _moveCurShift;
		private Vector3 _moveVelocity = Vector3.zero;
		private Vector3 _lastMousePos;
		private bool _isMove;
		private bool _isZoom;

		private float _zoomVelocity;
		/// <summary>
		/// Zoom counterpart of the pan fields: the requested and applied changes to orthographic
		/// size, both reset when a second finger lands.
		/// </summary>
		private float _zoomEndOrthoSizeDelta;
		private float _zoomCurOrthoSizeDelta;

		private Vector3 _upperMoveZoneBounds;
		private Vector3 _lowerMoveZoneBounds;
		private float _aspect;
		private Vector2 _curViewZoneSize;
		private bool _outOfControlArea;
		private bool _isLockedMove;
		private bool _isTutorial;

		private Camera _camera;

		public bool IsTutorial {
			get {
				return this._isTutorial;
			}
			set {
				this._isTutorial = value;
			}
		}

		public event Action Enabled;
		protected virtual void InvokeEnabled()
		{
			var handler = Enabled;
			if (null != handler)
				handler();
		}


		public event Action Disabled;
		protected virtual void InvokeDisabled()
		{
			var handler = Disabled;
			if (null != handler)
				handler();
		}


		private void Awake()
		{
			_camera = GetComponent<Camera>();
			_transform = gameObject.transform;
			// The aspect is read once here, and every later UpdateMoveZone call reuses it.
			_aspect = (float)_camera.pixelWidth / _camera.pixelHeight;
			UpdateMoveZone();
			ClampPosition();
		}

		private void UpdateMoveZone()
		{
			// Example: size 5 and aspect 16/9 give half-width 8.89; with a 40x20 zone the centre
			// range is 22.22x10, so x stays within ±11.11 and y within ±5 of _viewZonePosition.
			var viewportExtentX = _camera.orthographicSize * _aspect;
			_curViewZoneSize = _viewZoneSize - new Vector2(2f * viewportExtentX, 2f * _camera.orthographicSize);
			_upperMoveZoneBounds = new Vector3(_viewZonePosition.x + _curViewZoneSize.x / 2f, _viewZonePosition.y + _curViewZoneSize.y / 2f);
			_lowerMoveZoneBounds = new Vector3(_viewZonePosition.x - _curViewZoneSize.x / 2f, _viewZonePosition.y - _curViewZoneSize.y / 2f);
		}

		private void OnEnable()
		{
			InvokeEnabled();
		}

		private void OnDisable()
		{
			InvokeDisabled();
		}

		public event Action OnZoom;
		public event Action OnMove;

		private void Update()
		{
			// When both events have handlers, the zoom step takes precedence, and no other input
			// is handled in tutorial mode.
			if (IsTutorial)
			{
				if (this.OnZoom != null)
				{
					CheckOnZome();
				}
				else if (OnMove != null)
				{
					CheckOnMove();
				}
				return;
			}

			// While locked, input is ignored, but the bounds are still refreshed and applied, so
			// zone or size changes made from outside keep the camera inside.
			if (_isLockedMove)
			{
				UpdateMoveZone();
				ClampPosition();
				return;
			}
			if (Input.GetMouseButton(0))
			{
				Vector3 screenPos = _menuCamera.WorldToScreenPoint(_menuHeightPoint.transform.position);
				var height = screenPos.y;


				// This is evaluated on every frame the button is held, so dragging down into the
				// menu strip stops the pan partway through the gesture.
				if (Input.mousePosition.y < height)
				{
					_outOfControlArea = true;
				}
				else
				{
					_outOfControlArea = false;
				}
			}
			// A new press, or lifting one finger of a pinch, restarts the pan from zero and takes
			// a new reference point, so the camera does not jump when a pinch becomes a drag.
			if (Input.GetMouseButtonDown(0) || Input.touchCount == 2 &&
				(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended))
			{
				if (!_outOfControlArea)
				{
					_moveEndShift = Vector3.zero;
					_moveCurShift = Vector3.zero;

					if (Input.touchCount < 2)
					{
						_lastMousePos = Input.mousePosition;
					}
					else
					{
						// The reference point becomes the position of the finger that is still
						// down.
						_lastMousePos =
							Input.GetTouch(0).phase != TouchPhase.Ended ? Input.GetTouch(0).position : Input.GetTouch(1).position;
					}
				}
			}

			if (Input.GetMouseButton(0) && Input.touchCount < 2)
			{
				Vector3 mouseScreenShift;

				if (Input.touchCount == 0)
				{
					mouseScreenShift = Input.mousePosition - _lastMousePos;
					_lastMousePos = Input.mousePosition;
				}
				else
				{
					// This rescales the touch delta to the length of this frame; a zero touch
					// deltaTime gives NaN or Infinity, which falls back to 1.
					float frameQuality = Time.deltaTime / Input.GetTouch(0).deltaTime;
					if (float.IsNaN(frameQuality) || float.IsInfinity(frameQuality))
					{
						frameQuality = 1f;
					}
					mouseScreenShift = Input.GetTouch(0).deltaPosition * frameQuality;
				}

				if (mouseScreenShift != Vector3.zero && !_outOfControlArea)
				{

					// The shift is negated so the map follows the finger: dragging right moves the
					// camera left.
					mouseScreenShift.x = -mouseScreenShift.x;
					mouseScreenShift.y = -mouseScreenShift.y;
					mouseScreenShift.z = 0;

					// Example: a 10 px drag at pixelHeight 1024 and size 5 gives 10 × 0.03 × 2 ×
					// (5/15) = 0.2 world units.
					_moveEndShift += mouseScreenShift * _moveSensitivity * (2048f / _camera.pixelHeight) * (_camera.orthographicSize/ _maxOrthoSize);

					_isMove = true;
				}
			}

			if (_isMove)
			{
				// Translating by the increment, not to an absolute position, keeps any clamp done
				// in between from being undone.
				Vector3 shift = Vector3.SmoothDamp(_moveCurShift, _moveEndShift, ref _moveVelocity, 0.1f);
				_transform.Translate(shift - _moveCurShift, Space.World);
				_moveCurShift = shift;

				// The pan stops once the remaining gap is within 0.01 units, and the velocity is
				// cleared so the next drag starts from rest.
				if ((_moveEndShift - _moveCurShift).sqrMagnitude <= 0.0001f)
				{
					_isMove = false;
					_moveVelocity = Vector3.zero;
				}
			}

			if (Input.touchCount >= 2)
			{
				// A second finger that has just landed only resets the zoom state, so the pinch
				// measures from this frame onward.
				if (Input.GetTouch(1).phase == TouchPhase.Began)
				{
					_zoomEndOrthoSizeDelta = 0f;
					_zoomCurOrthoSizeDelta = 0f;
					_zoomVelocity = 0f;
				}
				else
				{
					Touch touch0 = Input.GetTouch(0);
					Touch touch1 = Input.GetTouch(1);

					float frameQuality0 = Time.deltaTime / touch0.deltaTime;
					if (float.IsNaN(frameQuality0) || float.IsInfinity(frameQuality0))
					{
						frameQuality0 = 1f;
					}

					float frameQuality1 = Time.deltaTime / touch1.deltaTime;
					if (float.IsNaN(frameQuality1) || float.IsInfinity(frameQuality1))
					{
						frameQuality1 = 1f;
					}

					// Subtracting each finger's scaled delta rebuilds last frame's finger
					// distance; fingers closing give a positive sizeDelta, which enlarges the
					// size, that is, zooms out.
					float magnitudePrev = (touch0.position - (touch0.deltaPosition * frameQuality0) - (touch1.position - (touch1.deltaPosition * frameQuality1))).magnitude;
					float magnitudeCur = (touch0.position - touch1.position).magnitude;

					float sizeDelta = magnitudePrev - magnitudeCur;

					_isZoom = true;
					// Example: fingers going from 300 to 200 px apart at pixelHeight 2048 and size
					// 15 add 100 × 0.03 × 1 × 1 = 3 to the target.
					_zoomEndOrthoSizeDelta += sizeDelta * _zoomSensitivity * (2048f / _camera.pixelHeight) * (_camera.orthographicSize / _maxOrthoSize);
				}
			}

			float scrollValue = Input.GetAxis("Mouse ScrollWheel");
			// Scroll values at or below 0.05 in magnitude are ignored; scrolling up lowers the
			// size. Example: 0.1 at size 10 gives 0.1 × 15 × 10/15 = 1.
			if (Mathf.Abs(scrollValue) > 0.05f)
			{
				_zoomEndOrthoSizeDelta -= scrollValue * 15f * _camera.orthographicSize / _maxOrthoSize;
				_isZoom = true;
			}

			if (_isZoom)
			{
				// Only the camera size is clamped, not the accumulated deltas, so the size stops
				// at a limit while the target can move past it.
				float shift = Mathf.SmoothDamp(_zoomCurOrthoSizeDelta, _zoomEndOrthoSizeDelta, ref _zoomVelocity, 0.1f);
				_camera.orthographicSize += (shift - _zoomCurOrthoSizeDelta);
				_zoomCurOrthoSizeDelta = shift;

				_camera.orthographicSize = ClampOrthoSize(_camera.orthographicSize);
			}

			// The bounds depend on the size just changed, so they are rebuilt before the position
			// is clamped.
			UpdateMoveZone();
			ClampPosition();
		}

		private void ClampPosition()
		{
			// Only x and y are limited; z keeps the camera's depth.
			_transform.position = new Vector3(
				Mathf.Clamp(_transform.position.x, _lowerMoveZoneBounds.x, _upperMoveZoneBounds.x),
				Mathf.Clamp(_transform.position.y, _lowerMoveZoneBounds.y, _upperMoveZoneBounds.y),
				_transform.position.z);
		}

		private float ClampOrthoSize(float size)
		{
			size = Mathf.Clamp(size, _minOrthoSize, _maxOrthoSize);

			return size;
		}

		/// <summary>
		/// In the editor this draws the full zone in magenta and the shrunk area the centre may
		/// occupy in red.
		/// </summary>
		private void OnDrawGizmos()
		{
			if (!_showViewZoneGizmo)
			{
				return;
			}

			Gizmos.color = Color.magenta;
			Gizmos.DrawWireCube(_viewZonePosition, _viewZoneSize);
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(_viewZonePosition, _curViewZoneSize);
		}

		/// <summary>
		/// Clamps every path point to the current bounds, snaps the camera to the first point, and
		/// runs a SineInOut position path with action as its completion handler; a null list calls
		/// action(null) straight away.
		/// </summary>
		public void MoveOn(List<Vector3> points, Action<AbstractGoTween> action)
		{
			if (points != null)
			{
				List<Vector3> list = new List<Vector3>();
				for (int i = 0; i < points.Count; i++)
				{

					list.Add(new Vector3(Mathf.Clamp(points[i].x, _lowerMoveZoneBounds.x, _upperMoveZoneBounds.x),
											Mathf.Clamp(points[i].y, _lowerMoveZoneBounds.y, _upperMoveZoneBounds.y),
											_transform.position.z));
				}

				// points must hold at least one element, since the first clamped point is read
				// here.
				_transform.position = list[0];
				Go.killAllTweensWithTarget(_transform);

				GoTweenConfig config = new GoTweenConfig()
				{
					delay = 1
				};

				config.positionPath(new GoSpline(list), false);
				config.easeType = GoEaseType.SineInOut;
				config.onCompleteHandler = action;
				Go.to(_transform, 3, config);
			}
			else
			{
				action(null);
			}
		}

		/// <summary>
		/// Jumps straight to the point, clamped to the bounds from the last UpdateMoveZone call; z
		/// is unchanged.
		/// </summary>
		public void MoveOn(Vector2 point)
		{
			_transform.position = new Vector3(Mathf.Clamp(point.x, _lowerMoveZoneBounds.x, _upperMoveZoneBounds.x),
											Mathf.Clamp(point.y, _lowerMoveZoneBounds.y, _upperMoveZoneBounds.y),
											_transform.position.z);
		}

		/// <summary>
		/// The target is clamped the same way as in MoveOn; onComplete is wrapped to drop the tween
		/// argument and is called without a null check.
		/// </summary>
		public void MoveOnWithTween(Vector2 point, float time, Action onComplete)
		{
			Go.killAllTweensWithTarget(_transform);
			Go.to(_transform, time, new GoTweenConfig()
				.position(new Vector3(Mathf.Clamp(point.x, _lowerMoveZoneBounds.x, _upperMoveZoneBounds.x),
									  Mathf.Clamp(point.y, _lowerMoveZoneBounds.y, _upperMoveZoneBounds.y),
									  _transform.position.z), false)
				.setEaseType(GoEaseType.Linear)
									  .onComplete(delegate (AbstractGoTween tween) {
										  onComplete();
									  }));
		}

		public bool IsLockedMove
		{
			set
			{
				_isLockedMove = value;
			}
		}

		/// <summary>
		/// Clamped to the min/max size; the bounds and position are refreshed at once, because the
		/// visible extent changed.
		/// </summary>
		public void SetOrthographicSize(float value)
		{
			_camera.orthographicSize = ClampOrthoSize(value);
			UpdateMoveZone();
			ClampPosition();
		}

		public void SetViewZone(Vector2 position, Vector2 size)
		{
			_viewZonePosition = position;
			_viewZoneSize = size;
			UpdateMoveZone();
			ClampPosition();
		}

		/// <summary>
		/// Tutorial version of the zoom step in Update, which also raises OnZoom once the
		/// accumulated target change reaches 6 in magnitude.
		/// </summary>
		private void CheckOnZome()
		{
			if (Input.touchCount >= 2)
			{
				if (Input.GetTouch(1).phase == TouchPhase.Began)
				{
					_zoomEndOrthoSizeDelta = 0f;
					_zoomCurOrthoSizeDelta = 0f;
					_zoomVelocity = 0f;
				}
				else
				{
					Touch touch0 = Input.GetTouch(0);
					Touch touch1 = Input.GetTouch(1);

					float frameQuality0 = Time.deltaTime / touch0.deltaTime;
					if (float.IsNaN(frameQuality0) || float.IsInfinity(frameQuality0))
					{
						frameQuality0 = 1f;
					}

					float frameQuality1 = Time.deltaTime / touch1.deltaTime;
					if (float.IsNaN(frameQuality1) || float.IsInfinity(frameQuality1))
					{
						frameQuality1 = 1f;
					}

					float magnitudePrev = (touch0.position - (touch0.deltaPosition * frameQuality0) - (touch1.position - (touch1.deltaPosition * frameQuality1))).magnitude;
					float magnitudeCur = (touch0.position - touch1.position).magnitude;

					float sizeDelta = magnitudePrev - magnitudeCur;

					_isZoom = true;
					_zoomEndOrthoSizeDelta += sizeDelta * _zoomSensitivity * (2048f / _camera.pixelHeight) * (_camera.orthographicSize / _maxOrthoSize);
				}
			}

			float scrollValue = Input.GetAxis("Mouse ScrollWheel");
			if (Mathf.Abs(scrollValue) > 0.05f)
			{
				_zoomEndOrthoSizeDelta -= scrollValue * 15f * _camera.orthographicSize / _maxOrthoSize;
				_isZoom = true;
				if ((_isZoom && Mathf.Abs(_zoomEndOrthoSizeDelta) >= 6f) && (this.OnZoom != null))
				{
					this.OnZoom();
				}
			}
			

			if (_isZoom)
			{
				if ((_isZoom && Mathf.Abs(_zoomEndOrthoSizeDelta) >= 6f) && (this.OnZoom != null))
				{
					this.OnZoom();
				}
				float shift = Mathf.SmoothDamp(_zoomCurOrthoSizeDelta, _zoomEndOrthoSizeDelta, ref _zoomVelocity, 0.1f);
				_camera.orthographicSize += (shift - _zoomCurOrthoSizeDelta);
				_zoomCurOrthoSizeDelta = shift;

				_camera.orthographicSize = ClampOrthoSize(_camera.orthographicSize);
			}

			UpdateMoveZone();
			ClampPosition();
		}

		/// <summary>
		/// Tutorial version of the pan step in Update; it raises OnMove when a smoothed pan
		/// settles.
		/// </summary>
		private void CheckOnMove()
		{
			if (Input.GetMouseButton(0))
			{
				Vector3 screenPos = _menuCamera.WorldToScreenPoint(_menuHeightPoint.transform.position);
				var height = screenPos.y;


				if (Input.mousePosition.y < height)
				{
					_outOfControlArea = true;
				}
				else
				{
					_outOfControlArea = false;
				}
			}
			if (Input.GetMouseButtonDown(0) || Input.touchCount == 2 &&
				(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended))
			{
				if (!_outOfControlArea)
				{
					_moveEndShift = Vector3.zero;
					_moveCurShift = Vector3.zero;

					if (Input.touchCount < 2)
					{
						_lastMousePos = Input.mousePosition;
					}
					else
					{
						_lastMousePos =
							Input.GetTouch(0).phase != TouchPhase.Ended ? Input.GetTouch(0).position : Input.GetTouch(1).position;
					}
				}
			}

			if (Input.GetMouseButton(0) && Input.touchCount < 2)
			{
				Vector3 mouseScreenShift;

				if (Input.touchCount == 0)
				{
					mouseScreenShift = Input.mousePosition - _lastMousePos;
					_lastMousePos = Input.mousePosition;
				}
				else
				{
					float frameQuality = Time.deltaTime / Input.GetTouch(0).deltaTime;
					if (float.IsNaN(frameQuality) || float.IsInfinity(frameQuality))
					{
						frameQuality = 1f;
					}
					mouseScreenShift = Input.GetTouch(0).deltaPosition * frameQuality;
				}

				if (mouseScreenShift != Vector3.zero && !_outOfControlArea)
				{

					mouseScreenShift.x = -mouseScreenShift.x;
					mouseScreenShift.y = -mouseScreenShift.y;
					mouseScreenShift.z = 0;

					_moveEndShift += mouseScreenShift * _moveSensitivity * (2048f / _camera.pixelHeight) * (_camera.orthographicSize / _maxOrthoSize);

					_isMove = true;
				}
			}

			if (_isMove)
			{
				Vector3 shift = Vector3.SmoothDamp(_moveCurShift, _moveEndShift, ref _moveVelocity, 0.1f);
				_transform.Translate(shift - _moveCurShift, Space.World);
				_moveCurShift = shift;

				if ((_moveEndShift - _moveCurShift).sqrMagnitude <= 0.0001f)
				{
					_isMove = false;
					_moveVelocity = Vector3.zero;
					if (OnMove != null)
					{
						OnMove();
					}
				}
			}
			UpdateMoveZone();
			ClampPosition();
		}

	}
}
