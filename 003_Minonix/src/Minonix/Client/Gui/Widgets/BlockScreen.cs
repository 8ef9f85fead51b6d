/*
 * A full-screen blocker whose background is faded to a target opacity with a GoKit tween and
 * switched off once faded to zero. It also keeps the collider size seen in Awake so
 * ChangeColliderSize can switch between that size and one 30 units deep.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
    public class BlockScreen : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem _background;
        [SerializeField]
        private BoxCollider _collider;
        [SerializeField]
        private tk2dSlicedSprite _backgroundImage;

        private Vector3 _startColliderSize;

        public tk2dUIItem Background
        {
            get { return _background; }
        }

        private void Awake()
        {
            _startColliderSize = _collider.size;
        }

        /// <summary>
        /// Change background opacity.
        /// </summary>
        /// <param name="aValue">Opacity value.</param>
        /// <param name="aTime">Animation duration in seconds.</param>
        public void SetBlock(float aValue, float aTime)
        {
            // The background is turned on for any non-zero opacity, and also whenever it is
            // inactive, so a fade to zero still runs and then hides it.
            if (Math.Abs(aValue) > 0.0f || !_background.isActiveAndEnabled)
                _background.gameObject.SetActive(true);
            FadeBackTo(aValue, aTime);
        }

        private void FadeBackTo(float aValue, float aTime)
        {
            // The target is black with alpha aValue, so the tween also drives the colour channels
            // to zero.
            var Factor = new Color(0, 0, 0, aValue);

            // Killing earlier tweens first stops an older fade's completion from hiding the
            // background after a newer fade starts.
            Go.killAllTweensWithTarget(_backgroundImage);

            if (Go.instance == null)
            {
                return;
            }

            Go.to(_backgroundImage, aTime,
                new GoTweenConfig()
                    .colorProp("color", Factor)
                    .setEaseType(GoEaseType.Linear)
                    .onComplete(tween =>
                    {
                        if (Math.Abs(aValue) <= 0.0f)
                            _background.gameObject.SetActive(false);
                    })
                );
        }

        public bool IsActiveNow()
        {
            return _background.isActiveAndEnabled;
        }

        public BoxCollider Collider
        {
            get { return _collider; }
        }

        internal void ChangeColliderSize(bool big)
        {
            if (big)
            {
                Collider.size = new Vector3(_startColliderSize.x, _startColliderSize.y, 30);
            }
            else
            {
                Collider.size = _startColliderSize;
            }
        }
    }
}
