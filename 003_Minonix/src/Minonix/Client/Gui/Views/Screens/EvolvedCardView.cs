/*
 * Animates a card's evolution between a left "before" slot and a right "after" slot.
 * FirstAnimation moves and enlarges the right card to the center, turns on particles, and after a
 * wait raises OnCompleteFirstPartAction. SecondAnimation moves the card back, to the left when a
 * card back is shown, or to the center with the max-level effect when it is not.
 * SecondAnimationNextStep slides the card back into place and raises OnCompleteSecondPartAction.
 * Start positions and scale are captured lazily on first request and reused by RevertChanges and
 * OnDisable to restore the layout.
 */
using Minonix.Client.Battle;
using Motor.Shared.Enums;
using System;
using System.Collections;
using Minonix.Client.Gui.Views.New;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    public class EvolvedCardView : MonoBehaviour
    {
        [SerializeField] private SpellCardView _spellCardViewBefore;
        [SerializeField] private SpellCardView _spellCardViewAfter;
        [SerializeField] private GuardianCardView _guardianCardViewBefore;
        [SerializeField] private GuardianCardView _guardianCardViewAfter;
        [SerializeField] private GameObject _particleSystem;
        [SerializeField] private Transform _centerTransform;
        [SerializeField] private Transform _leftCardTransform;
        [SerializeField] private GameObject _cardBack;
        [SerializeField] private GameObject _cardBackParticleSystem;
        [SerializeField] private Transform _rightCardTransform;
        [SerializeField] private MaxLevelEvolve _maxLevelEvolve;

        private float _showCardTime = 0.4f;
        private float _animationTime = 0.4f;
        private float _waitTime = 0.4f;
        /// <summary>
        /// Scale factor for the first animation. A start scale of (1,1,1) grows to (1.4,1.4,1.4).
        /// </summary>
        private float _scaleIndex = 1.4f;
        /// <summary>
        /// Vector3.down marks "not captured yet" for GetStartValue. A real start value equal to
        /// (0,-1,0) would therefore be read again from the transform on each call.
        /// </summary>
        private Vector3 _leftCardStartPos = Vector3.down;
        private Vector3 _rightCardStartPos = Vector3.down;
        private Vector3 _cardBgStartPos = Vector3.down;
        private Vector3 _cardScaleStart = Vector3.down;

        /// <summary>
        /// Completion callbacks assigned by the owning screen. A null callback is skipped.
        /// </summary>
        public Action OnCompleteFirstPartAction { get; set; }
        public Action OnCompleteSecondPartAction { get; set; }

        private void OnDisable()
        {
            // Tweens on the right card are stopped before the reset, so a running tween cannot
            // move the card away again.
            Go.killAllTweensWithTarget(_rightCardTransform);
            _rightCardTransform.localPosition = GetStartValue(StartValueType.RightCardStartPos);
            _rightCardTransform.localScale = GetStartValue(StartValueType.CardScaleStart);
            _leftCardTransform.localPosition = GetStartValue(StartValueType.LeftCardStartPos);
            _particleSystem.SetActive(false);
        }

        public void OnMaxEvolve()
        {
            // The final-evolve card sits in the center, with the looping max-level effect.
            _rightCardTransform.localPosition = _centerTransform.localPosition;
            _maxLevelEvolve.SetMode(MaxLevelEvolve.StayMode);
        }

        public void InitUnitBefore(Common.Models.GameUnit gameUnit)
        {
            _guardianCardViewBefore.Init(gameUnit);
        }

        public void InitSpellBefore(Common.Models.GameSpell gameSpell)
        {
            _spellCardViewBefore.Init(gameSpell);
        }

        public void InitUnitAfter(Common.Models.GameUnit gameUnit)
        {
            _guardianCardViewAfter.Init(gameUnit);
        }

        public void InitSpellAfter(Motor.Model.SpellEvolve spellEvolve, int curEvolve, ColorType colorType)
        {
            _spellCardViewAfter.Init(spellEvolve, curEvolve, colorType);
        }

        public void FirstAnimation(bool lastEvolve = false)
        {
            // Whether the card back is active decides later which branch SecondAnimation and
            // SecondAnimationNextStep take.
            _cardBack.SetActive(!lastEvolve);
            MoveCardAndScale(_centerTransform.localPosition, GetStartValue(StartValueType.CardScaleStart) * _scaleIndex, OnCompleteFirstPart);
        }

        private void OnCompleteFirstPart(AbstractGoTween abstractGoTween)
        {
            StartCoroutine(StartAnimate());
        }

        /// <summary>
        /// Particles start at once. The owner is notified only after _waitTime seconds.
        /// </summary>
        private IEnumerator StartAnimate()
        {
            _particleSystem.SetActive(true);
            yield return new WaitForSeconds(_waitTime);
            if (OnCompleteFirstPartAction != null)
            {
                OnCompleteFirstPartAction();
            }
        }

        public void SecondAnimation(Action<AbstractGoTween> onCompleteAction)
        {
            // Not the last evolve: the right card returns to the left slot at start scale.
            if (_cardBack.activeSelf)
            {
                MoveCardAndScale(_leftCardTransform.localPosition, GetStartValue(StartValueType.CardScaleStart), onCompleteAction);
            }
            else
            {
                // Last evolve: the left card also slides to the center, keeping its own z, in
                // parallel with the right card, and the max-level effect plays.
                Go.killAllTweensWithTarget(_leftCardTransform);

                var cfgLeft = new GoTweenConfig();
                cfgLeft.localPosition(new Vector3(_centerTransform.localPosition.x, _centerTransform.localPosition.y, _leftCardTransform.localPosition.z));
                cfgLeft.setEaseType(GoEaseType.Linear);

                Go.to(_leftCardTransform, _animationTime, cfgLeft);

                MoveCardAndScale(_centerTransform.localPosition, GetStartValue(StartValueType.CardScaleStart), onCompleteAction);
                _maxLevelEvolve.SetMode(MaxLevelEvolve.PlayMode);
            }
        }

        public void SecondAnimationNextStep()
        {
            if (_cardBack.activeSelf)
            {
                // The card back jumps to z -5 at its start x and y, then tweens to its captured
                // start position, so only its depth animates. The right card is reset to its start
                // first.
                _cardBack.transform.localPosition = new Vector3(GetStartValue(StartValueType.CardBgStartPos).x, GetStartValue(StartValueType.CardBgStartPos).y, -5);
                _rightCardTransform.localPosition = GetStartValue(StartValueType.RightCardStartPos);
                _cardBackParticleSystem.gameObject.SetActive(true);

                Go.killAllTweensWithTarget(_cardBack.transform);
                var cfgLeft = new GoTweenConfig();
                cfgLeft.localPosition(GetStartValue(StartValueType.CardBgStartPos));
                cfgLeft.setEaseType(GoEaseType.Linear);
                cfgLeft.onComplete(OnCompleteSecondPart);

                Go.to(_cardBack.transform, _showCardTime, cfgLeft);
            }
            else
            {
                // With no card back, the second part completes at once with a null tween.
                OnCompleteSecondPart(null);
            }
        }

        private void OnCompleteSecondPart(AbstractGoTween abstractGoTween)
        {
            _cardBack.gameObject.SetActive(false);
            if (OnCompleteSecondPartAction != null)
            {
                OnCompleteSecondPartAction();
            }
        }

        public void RevertChanges()
        {
            // Returns every animated element to its captured start state, ready for a new evolve.
            _maxLevelEvolve.SetMode(MaxLevelEvolve.HideMode);
            _cardBack.SetActive(false);
            _cardBackParticleSystem.gameObject.SetActive(false);
            _rightCardTransform.localScale = GetStartValue(StartValueType.CardScaleStart);
            _rightCardTransform.localPosition = GetStartValue(StartValueType.RightCardStartPos);
            _leftCardTransform.localPosition = GetStartValue(StartValueType.LeftCardStartPos);
        }

        private void MoveCardAndScale(Vector3 positionTo, Vector3 scaleIndex, Action<AbstractGoTween> onComplete = null)
        {
            // Earlier tweens on the right card are killed, so two tweens never drive it at the
            // same time.
            Go.killAllTweensWithTarget(_rightCardTransform);
            var cfg = new GoTweenConfig();
            cfg.localPosition(positionTo);
            cfg.scale(scaleIndex);
            cfg.setEaseType(GoEaseType.Linear);
            cfg.onComplete(onComplete);

            Go.to(_rightCardTransform, _animationTime, cfg);
        }

        /// <summary>
        /// The first request for each type stores the transform's current value, so that first call
        /// must happen while the card is at rest. Any other type returns Vector3.down.
        /// </summary>
        private Vector3 GetStartValue(StartValueType startPositionType)
        {
            Vector3 result = Vector3.down;
            switch (startPositionType)
            {
                case StartValueType.RightCardStartPos:
                    if (_rightCardStartPos == Vector3.down)
                    {
                        _rightCardStartPos = _rightCardTransform.localPosition;
                    }
                    result = _rightCardStartPos;
                    break;
                case StartValueType.CardBgStartPos:
                    if (_cardBgStartPos == Vector3.down)
                    {
                        _cardBgStartPos = _cardBack.transform.localPosition;
                    }
                    result = _cardBgStartPos;
                    break;
                case StartValueType.CardScaleStart:
                    if (_cardScaleStart == Vector3.down)
                    {
                        _cardScaleStart = _rightCardTransform.localScale;
                    }
                    result = _cardScaleStart;
                    break;
                case StartValueType.LeftCardStartPos:
                    if (_leftCardStartPos == Vector3.down)
                    {
                        _leftCardStartPos = _leftCardTransform.localPosition;
                    }
                    result = _leftCardStartPos;
                    break;
            }
            return result;
        }
    }
}
