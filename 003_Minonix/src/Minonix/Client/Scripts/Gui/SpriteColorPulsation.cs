/*
 * The tween is built once in Awake and lives with the component. Enabling plays it, disabling
 * rewinds it and destroying the component destroys it. Each leg takes _duration seconds.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Scripts.Gui
{
    /// <summary>
    /// Colors a sprite with a pulsing color between the start and end color
    /// </summary>
    [RequireComponent(typeof(tk2dBaseSprite))]
    public class SpriteColorPulsation : MonoBehaviour
    {
        [UsedImplicitly] [SerializeField] private Color _startColor = Color.white;
        [UsedImplicitly] [SerializeField] private Color _endColor = Color.magenta;
        [UsedImplicitly] [SerializeField] private float _duration = 0.5f;

        private tk2dBaseSprite _sprite;
        private GoTween _tween;

        [UsedImplicitly]
        private void Awake()
        {
            _sprite = GetComponent<tk2dBaseSprite>();
            _sprite.color = _startColor;
            // setIterations(-1) repeats without end, and PingPong reverses direction every
            // iteration, so the colour goes start to end and back.
            GoTweenConfig config = new GoTweenConfig()
                .colorProp("color", _endColor, false)
                .setIterations(-1)
                .setEaseType(GoEaseType.Linear);
            config.loopType = GoLoopType.PingPong;
            _tween = Go.to(_sprite, _duration, config);
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            // Destroying the tween stops Go from driving a sprite that no longer exists.
            _tween.destroy();
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            _tween.play();
        }

        [UsedImplicitly]
        private void OnDisable() 
        {
            // Rewinding moves the tween back to its beginning, so the sprite returns to the start
            // colour while the component is off.
            _tween.rewind();
        }
    }
}
