/*
 * Plays the on-screen feedback for a sphere match combo, and shows a separate "your turn" banner.
 * Show turns the combo's 1-based Index into a ComboData slot. After a shared delay it then fires
 * three independent effects: particle blows across the matched spheres, a number sprite, and a
 * text sprite. Text display goes through ShowText, which also serves ShowYourTurn. ShowText shares
 * one backing sprite and tracks the visible text in _lastText, so a new text hides the old one.
 * Every sprite pops in from zero scale, holds, fades its alpha out through Go tweens, then
 * deactivates.
 */
using System;
using System.Collections;
using Minonix.Client.Battle.SphereField;
using Minonix.Client.Battle.SphereField.Models;
using UnityEngine;

namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Combo Indicator")]
    public class ComboIndicator : MonoBehaviour
    {
        /// <summary>
        /// Set by Show and read later by the delayed Number and Text calls, so those use whatever
        /// the most recent Show stored.
        /// </summary>
        private int _index;
        private GameObject _lastText;

        [SerializeField] private ParticleSystem _numberBlowPrefab;
        [SerializeField] private tk2dBaseSprite _textBack;
        [SerializeField] private ComboData[] _comboDatas;
        [SerializeField] private tk2dBaseSprite _yourTurnText;

        [SerializeField] [Space(10)] private float _delay = 0.1f;

        [SerializeField] private float _numberTime = 0.25f;
        [SerializeField] private float _numberHold = 0.25f;

        [SerializeField] private float _textStart = 0.25f;
        [SerializeField] private float _textHold = 0.5f;
        [SerializeField] private float _textEnd = 0.5f;

        public void Show(MatchCombo combo)
        {
            // Index 1 selects _comboDatas[0]. Index 0, or any Index above the array length,
            // returns without showing anything.
            _index = combo.Index - 1;

            if (_index < 0 || _index > _comboDatas.Length - 1)
            {
                return;
            }

            // Each effect gets its own coroutine, so all three wait _delay separately and then run
            // independently.
            StartCoroutine(Delayed(_delay, () => Blow(combo)));
            StartCoroutine(Delayed(_delay, () => Number(combo)));
            StartCoroutine(Delayed(_delay, () => Text(combo)));
        }

        public void ShowYourTurn()
        {
            ShowText(_yourTurnText);
        }

        private void Blow(MatchCombo combo)
        {
            // All four extremes start at the first sphere, and the loop uses strict comparisons,
            // so on ties the first sphere found at an extreme is kept.
            var left = combo.Spheres[0];
            var right = combo.Spheres[0];
            var bottom = combo.Spheres[0];
            var upper = combo.Spheres[0];

            foreach (var sphere in combo.Spheres)
            {
                if (sphere.GridPosition.X < left.GridPosition.X)
                {
                    left = sphere;
                }

                if (sphere.GridPosition.X > right.GridPosition.X)
                {
                    right = sphere;
                }

                if (sphere.GridPosition.Y < bottom.GridPosition.Y)
                {
                    bottom = sphere;
                }

                if (sphere.GridPosition.Y > upper.GridPosition.Y)
                {
                    upper = sphere;
                }
            }

            // A horizontal blow appears only when the spheres span more than one column. It sits
            // midway between the world positions of the leftmost and rightmost spheres, with z
            // lowered by 3.
            if (left.GridPosition.X != right.GridPosition.X)
            {
                var blow = Instantiate(_numberBlowPrefab);
                var position = Vector3.Lerp(left.transform.position, right.transform.position, 0.5f);
                position.z -= 3;
                blow.transform.position = position;

                // The blow object is destroyed once its particle system's duration has passed.
                StartCoroutine(Delayed(blow.duration, () => Destroy(blow.gameObject)));
            }

            // This is the vertical counterpart: it spans the lowest to highest row and is rotated
            // 90 degrees about z.
            if (bottom.GridPosition.Y != upper.GridPosition.Y)
            {
                var blow = Instantiate(_numberBlowPrefab);
                var position = Vector3.Lerp(bottom.transform.position, upper.transform.position, 0.5f);
                position.z -= 3;
                blow.transform.position = position;
                blow.transform.Rotate(0, 0, 90);

                StartCoroutine(Delayed(blow.duration, () => Destroy(blow.gameObject)));
            }
        }

        private void Number(MatchCombo combo)
        {
            var comboNumber = _comboDatas[_index].Number;

            // A combo level with no number sprite assigned skips this effect.
            if (comboNumber == null)
            {
                return;
            }

            comboNumber.gameObject.SetActive(true);
            comboNumber.transform.position = combo.Position - Vector3.forward * 6;
            comboNumber.color = Color.white;

            // With the defaults, the number grows from zero to its scene scale over 0.25 s with
            // BackOut easing. The fade below waits 0.25 s and takes 0.25 s, so the number is gone
            // after 0.5 s.
            Go.from(comboNumber.transform, _numberTime, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackOut));

            Go.to(comboNumber, _numberTime, new GoTweenConfig()
            .colorProp("color", new Color(1,1,1,0))
            .setDelay(_numberHold).onComplete(tween => { comboNumber.gameObject.SetActive(false); }));
        }

        private void Text(MatchCombo combo)
        {
            var comboNumber = _comboDatas[_index].Text;
            ShowText(comboNumber);
        }

        private void ShowText(tk2dBaseSprite text)
        {
            if (text == null)
            {
                return;
            }

            // Killing the old tweens first stops a text shown again mid-fade from keeping its
            // earlier fade and onComplete. That onComplete would otherwise deactivate the new
            // display.
            Go.killAllTweensWithTarget(text);
            Go.killAllTweensWithTarget(text.transform);
            Go.killAllTweensWithTarget(_textBack);
            Go.killAllTweensWithTarget(_textBack.transform);

            // Only one text sprite is visible at a time.
            if (_lastText != null)
            {
                _lastText.SetActive(false);
            }

            _lastText = text.gameObject;
            text.gameObject.SetActive(true);
            text.color = Color.white;

            Go.from(text.transform, _textStart, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackOut));
            // With the defaults, the text pops in over 0.25 s, starts fading at 0.5 s and is
            // hidden at 1.0 s.
            Go.to(text, _textEnd,
            new GoTweenConfig().colorProp("color", new Color(1,1,1,0))
            .setDelay(_textHold).onComplete(tween => { text.gameObject.SetActive(false); }));

            // The backing sprite runs the same timings as the text. Unlike the text, it is not
            // null-checked.
            _textBack.gameObject.SetActive(true);
            _textBack.color = Color.white;

            Go.from(_textBack.transform, _textStart, new GoTweenConfig().scale(0).setEaseType(GoEaseType.BackOut));
            Go.to(_textBack, _textEnd,
            new GoTweenConfig().colorProp("color", new Color(1,1,1,0))
            .setDelay(_textHold).onComplete(tween => { _textBack.gameObject.SetActive(false); }));
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so changes to the time scale stretch or shrink
        /// the delay.
        /// </summary>
        private IEnumerator Delayed(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Holds one number and text sprite pair per combo level, filled in through the inspector.
        /// </summary>
        [Serializable]
        private class ComboData
        {
            [SerializeField] private tk2dBaseSprite _number;
            [SerializeField] private tk2dBaseSprite _text;

            public tk2dBaseSprite Number
            {
                get { return _number; }
            }

            public tk2dBaseSprite Text
            {
                get { return _text; }
            }
        }
    }

}
