/*
 * Tints a tk2d sprite toward a down color while its tk2dUIItem is pressed, and back to the color
 * it had at Awake on release. Each change is a GoKit tween lasting _tweenDuration seconds. The
 * handlers are attached only while the component is enabled.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Core.tk2d
{
    internal class tk2dUITweenColor : MonoBehaviour
    {
        [SerializeField] private tk2dUIItem _uiItem;
        [SerializeField] private tk2dBaseSprite _sprite;
        private Color _defaultColor;
        [SerializeField] private Color _downColor = new Color(0.8f, 0.8f, 0.8f, 1f);
        [SerializeField] private float _tweenDuration = 0.3f;

        public void Awake()
        {
            // Make sure you store the defaultColor before possibly tinting it.
            _defaultColor = _sprite.color;
        }

        public void OnEnable()
        {
            _uiItem.OnDown += UiItemOnDownHandler;
            _uiItem.OnUp += UiItemOnUpHandler;
        }

        public void OnDisable()
        {
            _uiItem.OnDown -= UiItemOnDownHandler;
            _uiItem.OnUp -= UiItemOnUpHandler;
        }

        #region Private functions

        private void UiItemOnDownHandler()
        {
            // Killing the running tween first keeps a quick press and release from leaving two
            // tweens fighting over the color.
            Go.killAllTweensWithTarget(_sprite);
            Go.to(_sprite, _tweenDuration, new GoTweenConfig().colorProp("color", _downColor));
        }

        private void UiItemOnUpHandler()
        {
            Go.killAllTweensWithTarget(_sprite);
            Go.to(_sprite, _tweenDuration, new GoTweenConfig().colorProp("color", _defaultColor));
        }

        #endregion
    }
}
