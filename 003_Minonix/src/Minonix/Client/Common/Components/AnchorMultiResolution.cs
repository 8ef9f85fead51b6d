using UnityEngine;

namespace Minonix.Client.Common.Components
{
    /// <summary>
    /// Keeps an object at a fixed point of the screen (viewport coordinates 0..1) whatever the
    /// resolution; setAnchor moves it there, keeping its depth.
    /// </summary>
    public class AnchorMultiResolution : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _viewportPosition = new Vector2(1f, 0.5f);

        public void setAnchor()
        {
            var camera = Camera.main;
            if (camera == null)
            {
                return;
            }

            var position = camera.ScreenToWorldPoint(new Vector3(_viewportPosition.x * Screen.width, _viewportPosition.y * Screen.height, 0f));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }
}
