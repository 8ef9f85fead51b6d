/*
 * Shows a dialogue character that uses a UI Text rather than a speech bubble. Show turns it on and
 * slides it in from 15 units to the side with a BackOut overshoot. Hide slides it out with BackIn,
 * then turns it off and puts back the position it had when Hide began, so the next Show lands in
 * the same place. Both first complete any tween already running on the transform.
 */
using Scripts.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Dialogues
{
	public class WindowNpc : BaseNpc
	    {
	        [SerializeField] private Text _speech;
	        /// <summary>
	        /// How far, in local units, the character sits off to the side at the start of the
	        /// slide-in and the end of the slide-out.
	        /// </summary>
	        private const float HideDistance = 15f;

	        protected override void Awake()
	        {
	            base.Awake();
	            // Starts the character with no speech shown.
	            SetSpeech(null);
	        }

	        public override void Show(bool isLeftSide, Action<BaseNpc> onComplete = null)
	        {
	            List<GoTween> tweens = Go.tweensWithTarget(transform);
	            foreach (GoTween goTween in tweens)
	            {
	                goTween.complete();
	            }

	            base.Show(isLeftSide, onComplete);

	            gameObject.SetActive(true);
	            Vector3 direction = isLeftSide ? Vector3.left : Vector3.right;
	            GoTweenConfig tweenConfig = new GoTweenConfig()
	                .localPosition(direction * HideDistance, true)
	                .setEaseType(GoEaseType.BackOut);
	            if (onComplete != null)
	            {
	                tweenConfig.onComplete(tween => onComplete.Invoke(this));
	            }
	            gameObject.SetActive(true);
	            Go.from(transform, 0.5f, tweenConfig);
	        }

	        public override void Hide(Action<BaseNpc> onComplete = null)
	        {
	            List<GoTween> tweens = Go.tweensWithTarget(transform);
	            foreach (GoTween goTween in tweens)
	            {
	                goTween.complete();
	            }

	            // Saved before the tween moves the transform, so the completion callback can undo
	            // the slide-out offset.
	            var oldPos = transform.localPosition;
	            Vector3 direction = _isLeftSide ? Vector3.left : Vector3.right;
	            GoTweenConfig tweenConfig = new GoTweenConfig()
	                .localPosition(direction * HideDistance, true)
	                .setEaseType(GoEaseType.BackIn);
	            Go.to(transform, 0.5f, tweenConfig.onComplete(t =>
	                {
	                    // The state is reset before onComplete runs, so callers see the character
	                    // already hidden and back at its resting position.
	                    gameObject.SetActive(false);
	                    transform.localPosition = oldPos;
	                    _isVisible = false;
	                    if (onComplete != null)
	                    {
	                        onComplete.Invoke(this);
	                    }
	                }));

	        }

	        protected override void SetSide(bool isLeft)
	        {
	            var sideCoef = isLeft == _isLeftSideArt ? 1f : -1f;
	            Vector3 scale = gameObject.transform.localScale;
	            scale.x = Mathf.Abs(scale.x)*sideCoef;
	            gameObject.transform.localScale = scale;
	            // If the text sits under this object, giving it the same sign as the flipped
	            // parent makes the two flips cancel, so the words are not mirrored.
	            _speech.gameObject.transform.localScale = scale;
	        }

	        public override void SetSpeech(string speech)
	        {
                var translated = SmartLocalization.LanguageManager.Instance.GetTextValue(speech);
                // An empty or missing translation falls back to the raw string.
                _speech.text = translated != null && !String.IsNullOrEmpty(translated) ? translated : speech;
	        }
	    }
}
