/*
 * In Awake, resizes a tk2dUILayout by the gap between the tk2d camera's current and native screen
 * extents. The extra size on each axis is split between its two sides by the set proportions.
 * Reshape is public and can be called again.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Core.tk2d
{
    [RequireComponent(typeof(tk2dUILayout))]
    public class tk2dUILayoutStretcher : MonoBehaviour
    {
        [SerializeField] private tk2dCamera _camera;
        [SerializeField] private bool _stretchWidth = true;
        [SerializeField] private bool _stretchHeight = true;
        [SerializeField] private Vector2 _stretchWidthProportion = new Vector2(1, 1);
        [SerializeField] private Vector2 _stretchHeightProportion = new Vector2(1, 1);

        private void Awake()
        {
            if (_camera == null)
            {
                _camera = FindObjectOfType<tk2dCamera>();
                if (_camera == null)
                {
                    Debug.LogWarning("tk2dCamera not found");
                    return;
                }
            }
            Reshape();
        }

        public void Reshape()
        {
            var layout = GetComponent<tk2dUILayout>();

            float heightDiff = 0;
            float widthDiff = 0;
            

            if (_stretchHeight)
                heightDiff = _camera.ScreenExtents.height - _camera.NativeScreenExtents.height;

            if (_stretchWidth)
                widthDiff = _camera.ScreenExtents.width - _camera.NativeScreenExtents.width;

            // Each pair is normalised to shares that sum to 1, so the pair must not sum to zero. A
            // width proportion of (1, 3) with a 4-unit gap moves the left edge out by 1 and the
            // right edge by 3.
            float leftWidth = _stretchWidthProportion.x / (_stretchWidthProportion.x + _stretchWidthProportion.y);
            float rightWidth = _stretchWidthProportion.y / (_stretchWidthProportion.x + _stretchWidthProportion.y);
            // For height, x is the share added above and y the share added below.
            float upHeight = _stretchHeightProportion.x / (_stretchHeightProportion.x + _stretchHeightProportion.y);
            float downHeight = _stretchHeightProportion.y / (_stretchHeightProportion.x + _stretchHeightProportion.y);

            layout.Reshape(new Vector3(-widthDiff * leftWidth, -heightDiff * downHeight, 0),
                new Vector3(widthDiff * rightWidth, heightDiff * upHeight, 0), true);
        }
    }
}
