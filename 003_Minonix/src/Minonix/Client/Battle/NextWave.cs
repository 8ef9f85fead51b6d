/*
 * Shows a "current/total" wave banner. A black overlay and a ribbon fade in while the ribbon
 * slides in from 15 units right. They hold, then fade out while the ribbon slides 15 units left,
 * and finally the object deactivates. Awake records the resting colors and ribbon position that
 * every show uses as targets. onShown and onHided fire when the ribbon's slide in and slide out
 * finish. All six tweens sit in one flow, so insert times set the timing.
 */
using System;
using Minonix.Client.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Next Wave")]
    public class NextWave : MonoBehaviour
    {
        private Color _blackColor;
        private Color _ribbonColor;
        private Vector3 _ribbonPosition;

        [SerializeField]
        private tk2dBaseSprite _black;
        [SerializeField]
        private tk2dBaseSprite _ribbon;

        [SerializeField]
        private Text _waveText;

        [SerializeField]
        private GoEaseType _showType;
        [SerializeField]
        private GoEaseType _hideType;

        [SerializeField]
        private float _showTime = 0.5f;
        [SerializeField]
        private float _holdTime = 1f;
        [SerializeField]
        private float _hideTime = 0.5f;

        private void Awake()
        {
            // Captured once, so later shows always fade back to these original colors and
            // position.
            _blackColor = _black.color;
            _ribbonColor = _ribbon.color;
            _ribbonPosition = _ribbon.transform.position;
        }

        public void Show(int currentWave, int totalWaves, Action onShown = null, Action onHided = null)
        {
            // Stops tweens left on the three targets by an earlier call before the start values
            // are reset below.
            Go.killAllTweensWithTarget(_black);
            Go.killAllTweensWithTarget(_ribbon);
            Go.killAllTweensWithTarget(_ribbon.transform);

            // Uses the resting RGB with alpha 0, both as the fade-in start and as the fade-out
            // end.
            Color blackColorEnd = new Color(_blackColor.r, _blackColor.g, _blackColor.b, 0);
            Color ribbonColorEnd = new Color(_ribbonColor.r, _ribbonColor.g, _ribbonColor.b, 0);

            gameObject.SetActive(true);
            // Wave 2 of 5 shows "2/5".
            _waveText.text = currentWave + "/" + totalWaves;

            _black.color = blackColorEnd;
            GoTween blackShow = new GoTween(
                _black, _showTime,
                new GoTweenConfig()
                    .colorProp("color", _blackColor, false)
                    .setEaseType(GoEaseType.Linear));

            _ribbon.color = ribbonColorEnd;
            // The ribbon starts 15 world units right of its rest spot.
            _ribbon.transform.position = _ribbonPosition + new Vector3(15, 0, 0);

            GoTween ribbonColorShow = new GoTween(
                _ribbon,
                _showTime,
                new GoTweenConfig()
                    .colorProp("color", _ribbonColor, false)
                    .setEaseType(GoEaseType.Linear));

            GoTween ribbonMoveShow = new GoTween(
                _ribbon.transform, _showTime, 
                new GoTweenConfig()
                    .position(_ribbonPosition, false)
                    .setEaseType(_showType)
                    .onComplete(tween =>
                    {
                        if (onShown != null)
                            onShown();
                    }));

            GoTween blackHide = new GoTween(
                _black, _hideTime,
                new GoTweenConfig()
                    .colorProp("color", blackColorEnd, false)
                    .setEaseType(GoEaseType.Linear));

            GoTween ribbonColorHide = new GoTween(
                _ribbon,
                _hideTime,
                new GoTweenConfig()
                    .colorProp("color", ribbonColorEnd, false)
                    .setEaseType(GoEaseType.Linear));

            // The ribbon exits 15 units left of rest, so in one show it travels 30 units leftward
            // in total.
            GoTween ribbonMoveHide = new GoTween(
                _ribbon.transform, _hideTime, 
                new GoTweenConfig()
                    .position(_ribbonPosition - new Vector3(15, 0, 0), false)
                    .setEaseType(_hideType)
                    .onComplete(tween =>
                    {
                        if (onHided != null)
                            onHided();
                    }));

            GoTweenFlow flow = new GoTweenFlow();
            flow.insert(0, blackShow);
            flow.insert(0, ribbonColorShow);
            flow.insert(0, ribbonMoveShow);
            // With the defaults (0.5 s show, 1 s hold, 0.5 s hide), the hide tweens start at 1.5 s
            // and the flow ends at 2 s.
            flow.insert(_showTime + _holdTime, blackHide);
            flow.insert(_showTime + _holdTime, ribbonColorHide);
            flow.insert(_showTime + _holdTime, ribbonMoveHide);
            // The object turns itself off only when the whole flow completes.
            flow.setOnCompleteHandler(tween => gameObject.SetActive(false));
            flow.play();
        }
    }
}
