/*
 * Represents one segment of a progress bar as a filled UI Image. SetProgress either tweens
 * fillAmount with DOTween over ChangeTime or sets it at once, then calls the optional callback.
 * While a tween runs, Update moves the shared glow object to the current fill edge every frame.
 * The glow is reparented under whichever item is positioning it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Widgets.ProgressBar
{
    [RequireComponent(typeof(Image))]
    public class CircleProgressBarItem : MonoBehaviour
    {
        /// <summary>
        /// True only while a fill tween is running; Update uses it to keep the glow on the moving
        /// edge.
        /// </summary>
        protected bool _isMove;

        protected Image _image;

        public RectTransform GlowGameObject { get; set; }

        public float ChangeTime { get; set; }

        private void Awake()
        {
            _image = GetComponent<Image>();
            _image.fillAmount = 0;
        }

        private void Hide()
        {
            _image.fillAmount = 0;
        }

        private void Update()
        {
            if (_isMove)
            {
                SetGlowPointer();
            }
        }

        /// <summary>
        /// ChangeTime and GlowGameObject are assigned by CircleProgressBar in Awake. The callback
        /// runs when the tween completes, or immediately without animation, and CircleProgressBar
        /// relies on it to advance to the next segment.
        /// </summary>
        internal virtual void SetProgress(float value, bool withAnim, Action onAnimationEndAction = null)
        {
            if (withAnim)
            {
                _isMove = true;

                _image.DOFillAmount(value, ChangeTime).OnComplete(() =>
                    {
                        _isMove = false;
                        if (onAnimationEndAction != null) onAnimationEndAction();
                    });
            }
            else
            {
                _image.fillAmount = value;

                SetGlowPointer();
                if (onAnimationEndAction != null) onAnimationEndAction();
            }
        }

        /// <summary>
        /// The image's rotation is zeroed while the glow is reparented and positioned, then
        /// restored. This way the offset is computed in the unrotated frame and the glow then turns
        /// with the image.
        /// </summary>
        private void SetGlowPointer()
        {
            if (GlowGameObject == null)
            {
                return;
            }

            var prevRot = _image.transform.rotation;
            _image.transform.rotation = Quaternion.Euler(0, 0, 0);

            GlowGameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
            GlowGameObject.transform.transform.SetParent(_image.rectTransform);

            if (_image.fillMethod == Image.FillMethod.Vertical)
            {
                SetEdgeForVerticalFill();
            }
            else
            {
                SetEdgeForHorizontalFill();
            }

            _image.transform.rotation = prevRot;
        }

        /// <summary>
        /// Offsets the glow from the image's world y by the height times (fill - 0.5), so a fill of
        /// exactly 0.5 sits at the centre. With a height of 100 and a fill of 0.8, bottom origin
        /// gives +30 and top origin gives -30.
        /// </summary>
        private void SetEdgeForVerticalFill()
        {
            var octaveOffset = 0f;

            if (_image.fillOrigin == (int)Image.OriginVertical.Top)
            {
                if (_image.fillAmount > 0.5f)
                {
                    octaveOffset = _image.rectTransform.position.y - _image.rectTransform.rect.height * (0.5f - _image.fillAmount) * -1;
                }
                else if (_image.fillAmount < 0.5f)
                {
                    octaveOffset = _image.rectTransform.position.y + _image.rectTransform.rect.height * (_image.fillAmount - 0.5f) * -1;
                }
                else
                {
                    octaveOffset = _image.rectTransform.position.y;
                }

                GlowGameObject.transform.localPosition = new Vector3(0, octaveOffset, -5);
                return;
            }

            //DOWN
            if (_image.fillAmount > 0.5f)
            {
                octaveOffset = _image.rectTransform.position.y + _image.rectTransform.rect.height * (_image.fillAmount - 0.5f);
            }
            else if (_image.fillAmount < 0.5f)
            {
                octaveOffset = _image.rectTransform.position.y - _image.rectTransform.rect.height * (0.5f - _image.fillAmount);
            }
            else
            {
                octaveOffset = _image.rectTransform.position.y;
            }

            GlowGameObject.transform.localPosition = new Vector3(0, octaveOffset, -5);
        }

        /// <summary>
        /// Horizontal fills use the same formula with width and x. The fill origin is not checked,
        /// and z is -1 rather than -5.
        /// </summary>
        private void SetEdgeForHorizontalFill()
        {
            var octaveOffset = 0f;

            if (_image.fillAmount > 0.5f)
            {
                octaveOffset = _image.rectTransform.position.x + _image.rectTransform.rect.width * (_image.fillAmount - 0.5f);
            }
            else if (_image.fillAmount < 0.5f)
            {
                octaveOffset = _image.rectTransform.position.x - _image.rectTransform.rect.width * (0.5f - _image.fillAmount);
            }
            else
            {
                octaveOffset = _image.rectTransform.position.x;
            }

            GlowGameObject.transform.localPosition = new Vector3(octaveOffset, 0, -1);
        }
    }
}
