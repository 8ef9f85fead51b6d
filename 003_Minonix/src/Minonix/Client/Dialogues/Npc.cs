/*
 * Drives a dialogue character drawn with sprites: Show slides it 10 units in from the chosen side
 * and gives it a new speech bubble, and Hide slides it back out. Both first complete any tween
 * still running on the transform. Show also puts the character back at the resting position it
 * stored on the first Show, because Hide leaves it at the offset. SetSpeech writes translated text
 * into the current bubble, and SetSide mirrors the sprites through the sign of their x scale.
 */
using Scripts.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Dialogues
{
    public class Npc : BaseNpc
    {
        [SerializeField] private NpcExpression _defaultExpression;
        [SerializeField] private tk2dSprite _baseSprite;
        [SerializeField] private Transform _leftSpeechBubblePosition;
        [SerializeField] private Transform _rightSpeechBubblePosition;
        [SerializeField] private SpeechBubble _speechBubblePrefab;

        private SpeechBubble _bubble;
        /// <summary>
        /// Null until the first Show stores the position there; later Shows restore it and then
        /// store the same value again.
        /// </summary>
        private Vector3? _restPosition;

        public override void Show(bool isLeftSide, Action<BaseNpc> onComplete = null)
        {
            // Completing any running tween first means a quick hide then show starts from a
            // settled position rather than one left halfway.
            List<GoTween> tweens = Go.tweensWithTarget(transform);
            foreach (GoTween goTween in tweens)
            {
                goTween.complete();
            }
            if (_restPosition.HasValue)
            {
                // Example: the rest position is P and Hide left the character at P plus 10 to the
                // left; this puts it back at P before the new slide-in.
                transform.localPosition = _restPosition.Value;
            }
            _restPosition = transform.localPosition;

            base.Show(isLeftSide, onComplete);

            if (_bubble != null)
            {
                Destroy(_bubble.gameObject);
            }
            // Each Show builds a new bubble parented to the anchor for that side, so speech from
            // the last line never carries over.
            _bubble = Instantiate(_speechBubblePrefab);
            _bubble.SetSide(isLeftSide);
            _bubble.transform.SetParent(isLeftSide ? _leftSpeechBubblePosition : _rightSpeechBubblePosition, false);
            _bubble.transform.localPosition = Vector3.zero;
            // Kept inactive until SetSpeech sets non-empty text, which makes it visible through
            // the Speech setter.
            _bubble.gameObject.SetActive(false);

            Vector3 direction = isLeftSide ? Vector3.left : Vector3.right; 
            // With Go.from and a relative offset, the character starts 10 units toward its side
            // and eases back to its resting spot over half a second.
            GoTweenConfig tweenConfig = new GoTweenConfig()
                .localPosition(direction * 10f, true)
                .setEaseType(GoEaseType.SineIn);
            if (onComplete != null)
            {
                tweenConfig.onComplete(tween => onComplete.Invoke(this));
            }
            Go.from(transform, 0.5f, tweenConfig);
        }

        public override void Hide(Action<BaseNpc> onComplete = null)
        {
            List<GoTween> tweens = Go.tweensWithTarget(transform);
            foreach (GoTween goTween in tweens)
            {
                goTween.complete();
            }

            Vector3 direction = _isLeftSide ? Vector3.left : Vector3.right;
            GoTweenConfig tweenConfig = new GoTweenConfig()
                .localPosition(direction * 10f, true)
                .setEaseType(GoEaseType.SineIn);
            // The callback runs first and _isVisible is cleared only after that, once the
            // slide-out has fully finished.
            tweenConfig.onComplete(tween =>
                {
                    if (onComplete != null)
                    {
                        onComplete.Invoke(this);
                    }
                    _isVisible = false;
                });
            Go.to(transform, 0.5f, tweenConfig);
        }

        public override void SetExpression(NpcExpression expression)
        {
            // The default expression needs no overlay, so the expression sprite is hidden and only
            // the base sprite shows.
            if (expression == _defaultExpression)
            {
                _expressionSprite.gameObject.SetActive(false);
            }
            else
            {
                base.SetExpression(expression);
            }
        }

        public override void SetSpeech(string speech)
        {
            if (_bubble != null)
            {
                var translated = SmartLocalization.LanguageManager.Instance.GetTextValue(speech);
                // Falls back to the raw string when the lookup gives nothing, so a key with no
                // translation is shown as it is.
                _bubble.Speech = translated != null && !String.IsNullOrEmpty(translated) ? translated : speech;
            }
        }

        protected override void SetSide(bool isLeft)
        {
            // Example: if the art faces left and isLeft is false, the factor is -1 and an x scale
            // of 2 becomes -2; Abs keeps repeat calls from flipping it back.
            var sideCoef = isLeft == _isLeftSideArt ? 1f : -1f;
            Vector3 scale = _baseSprite.scale;
            scale.x = Mathf.Abs(scale.x)*sideCoef;
            _baseSprite.scale = scale;
            _expressionSprite.scale = scale;
        }
    }
}
