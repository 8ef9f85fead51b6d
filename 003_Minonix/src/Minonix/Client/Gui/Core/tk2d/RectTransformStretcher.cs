/*
 * Once, in Awake, grows this RectTransform by the gap between the tk2d camera's current and native
 * screen extents, on the enabled axes. If no camera is assigned, one is searched for in the scene;
 * if none is found, only a warning is logged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Core.tk2d
{
    public class RectTransformStretcher : MonoBehaviour
    {
        [SerializeField] private tk2dCamera _camera;
        [SerializeField] private bool _stretchWidth = true;
        [SerializeField] private bool _stretchHeight = true;

        [UsedImplicitly]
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

        private void Reshape()
        {
            RectTransform rectTransform = GetComponent<RectTransform>();

            float heightDiff = 0;
            float widthDiff = 0;


            if (_stretchHeight)
                heightDiff = _camera.ScreenExtents.height - _camera.NativeScreenExtents.height;

            if (_stretchWidth)
                widthDiff = _camera.ScreenExtents.width - _camera.NativeScreenExtents.width;

            // A zero scale would divide by zero, so in that case the size is left unchanged and an
            // error is logged.
            if (transform.lossyScale.x != 0 && transform.lossyScale.y != 0)
            {
                // The world-unit gap is divided by the lossy scale to give local size: a width gap
                // of 2 units at scale 0.01 adds 200 to sizeDelta.x.
                float dx = _stretchWidth ? widthDiff/transform.lossyScale.x : 0;
                float dy = _stretchHeight ? heightDiff/transform.lossyScale.y : 0;

                rectTransform.sizeDelta += new Vector2(dx, dy);
            }
            else
            {
                Minonix.Utils.Logger.LogService.Error(this, Minonix.Core.Logger.LogType.None, "zero scale: ({0}, {1})", transform.lossyScale.x, transform.lossyScale.y);
            }
        }
    }
}
