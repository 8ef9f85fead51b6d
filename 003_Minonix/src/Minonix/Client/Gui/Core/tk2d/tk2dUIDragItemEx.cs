/*
 * Moves a dragged UI object to follow the current touch by mapping the screen point through its UI
 * camera onto the object's own depth, plus a serialized offset. Setting Enabled to false freezes
 * the position.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Core.tk2d
{
    [AddComponentMenu("2D Toolkit/UI/tk2dUIDragItemEx")]
    public class tk2dUIDragItemEx : tk2dUIDragItem
    {
        [SerializeField]
        private Vector3 _offset = Vector3.zero;

        private bool _enabled = true;

        private Transform _transform;

        private void Awake()
        {
            // UpdateBtnPosition needs this cache to be set before it runs.
            _transform = transform;
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        protected override void UpdateBtnPosition()
        {
            if (!_enabled)
            {
                return;
            }
            _transform.position = CalculateNewPos();
        }

        protected override Vector3 CalculateNewPos()
        {
            Vector2 touch = uiItem.Touch.position;
            Camera cam = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
            // Depth is the camera-to-object z gap, e.g. object z 5 and camera z -10 give 15, so
            // the point lands on the object's plane.
            Vector3 pos = cam.ScreenToWorldPoint(new Vector3(touch.x, touch.y, transform.position.z - cam.transform.position.z));
            // Keeps the object's exact z before the offset is added.
            pos.z = transform.position.z;
            pos = pos + _offset;
            return pos;
        }
    }
}
