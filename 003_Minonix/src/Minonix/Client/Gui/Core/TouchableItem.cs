/*
 * Turns mouse button 0 input over this object's box collider into down, move, press, swipe and up
 * events. OnUpdate routes each frame's button state to the begin, move or end handler. A gesture
 * starts only when a raycast from the tk2d screen camera hits this collider, and the _isPressed
 * flag gates moves and releases until then. On release, the elapsed time and the horizontal travel
 * pick the single event that is raised.
 */
using System;
using Minonix.Client.Core;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Core
{
    [RequireComponent(typeof(BoxCollider))]
    public class TouchableItem : BaseBehaviour, ITouchableItem
    {
        private Camera _camera;
        private BoxCollider _touchCollider;

        private float _leftBorder;
        public float LeftBorder { get { return _leftBorder; } }

        private float _rightBorder;
        public float RightBorder { get { return _rightBorder; } }

        public bool Enabled { get { return enabled; } set { enabled = value; } }

        public event Action DownEvent;
        public event Action<Vector2> MoveEvent;
        public event Action UpEvent;
        public event Action<Vector2> PressEvent;
        public event Action<Vector2> SwipeEvent;

        private Vector2 _pressPosition;
        private Vector2 _lastPosition;
        private bool _isPressed;
        private float _pressTime;

        /// <summary>
        /// Needs a tk2dCamera in the scene. The borders are half the collider's world width on
        /// either side of zero, measured once here: a 4-unit-wide collider gives -2 and 2.
        /// </summary>
        protected override void OnAwake()
        {
            _camera = FindObjectOfType<tk2dCamera>().ScreenCamera;
            _touchCollider = GetComponent<BoxCollider>();
            _leftBorder = _touchCollider.bounds.size.x / -2f;
            _rightBorder = _touchCollider.bounds.size.x / 2f;
        }

        protected override void OnUpdate()
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnBeginMove();
            }
            else if (Input.GetMouseButton(0))
            {
                OnMove();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnEndMove();
            }
        }

        private void OnBeginMove()
        {
            if (IsPressed())
            {
                _pressPosition = Input.mousePosition;
                _lastPosition = _pressPosition;
                _pressTime = Time.realtimeSinceStartup;
                _isPressed = true;
                if (DownEvent != null)
                    DownEvent();
            }
        }

        private void OnMove()
        {
            if (!_isPressed)
                return;

            var currentPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            if (MoveEvent != null)
            {
                // The delta is previous minus current, so dragging right by 10 pixels reports x =
                // -10.
                var moveDirection = _lastPosition - currentPosition;
                MoveEvent(moveDirection);
            }

            _lastPosition = currentPosition;
        }

        private void OnEndMove()
        {
            if (!_isPressed)
                return;
            _isPressed = false;
            var releasePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            // A release within 0.2 s counts as a tap or swipe and raises no UpEvent; a longer hold
            // raises only UpEvent.
            if (Time.realtimeSinceStartup - _pressTime <= 0.2f)
            {
                // It is a tap if the horizontal travel is under 10% of the camera width. On a 1080
                // px camera, 100 px of travel counts as a press and 200 px as a swipe.
                if (Mathf.Abs((_pressPosition - releasePosition).x) < _camera.pixelWidth * 0.1f)
                {
                    // A tap also needs the pointer to still be over this collider at release.
                    if (!IsPressed())
                        return;
                    if (PressEvent != null)
                    {
                        var screenPressPosition = _camera.ScreenToWorldPoint(Input.mousePosition);
                        PressEvent(screenPressPosition);
                    }
                }
                else
                {
                    if (SwipeEvent != null)
                    {
                        // Both axes are divided by the pixel width. Pressing at x 500 and
                        // releasing at x 300 on a 1080 px camera gives x ≈ 0.185.
                        SwipeEvent((_pressPosition - releasePosition)/_camera.pixelWidth);
                    }
                }
            }
            else if (UpEvent != null)
            {
                UpEvent();
            }
        }

        private bool IsPressed()
        {
            // Only the nearest hit within 1000 units counts, so another collider in front blocks
            // this one.
            var ray = _camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f))
            {
                if (hit.collider == _touchCollider)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
