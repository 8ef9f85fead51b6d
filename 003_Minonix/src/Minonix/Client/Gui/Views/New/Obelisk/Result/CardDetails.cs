/*
 * The base popup for card details, built from a required top part, optional middle and bottom
 * parts, and a glow. Appear records the parts' positions, shrinks them to almost nothing, then
 * AnimateWindowShow scales them back up over 0.5 seconds. Only AppearComplete turns the close
 * button back on. Hide moves the top part up, moves the bottom part down and shrinks the middle,
 * then deactivates the popup, restores the recorded positions and reports that hiding is complete.
 * Subclasses supply Init, which Show calls.
 */
using System.Collections;
using Minonix.Client.Gui.Services;
using UnityEngine;
using UnityEngine.Events;

namespace Minonix.Client.Gui.Views.New.Obelisk.Result
{
    public abstract class CardDetails<T> : BasePopup where T : class, IValueObject
    {
        #region Inspector fields

        [SerializeField]
        protected Transform _topPartTransform;

        [SerializeField]
        protected Transform _middlePartTransform;

        [SerializeField]
        protected Transform _bottomPartTransform;

        [SerializeField]
        protected ParticleSystem _glowParticles;

		/// <summary>
		/// World positions recorded in Appear; Close and AnimateWindowHide put the parts back
		/// there.
		/// </summary>
		private Vector3 _topStartPosition;
        private Vector3 _middleStartPosition;
        private Vector3 _bottomStartPosition;
        private Vector3 _topLocalPosition;
        private Vector3 _bottomLocalPosition;
        private Vector3 _middleStartScale;
        private Color _backColor;
        #endregion

        /// <summary>
        /// Fills the subclass's content from its view model.
        /// </summary>
        protected abstract void Init(T viewModel);

        protected override void OnEnable()
        {
            base.OnEnable();
            // The close button stays disabled from enable until AppearComplete runs.
            _closeButton.enabled = false;
        }

        public void Show(T viewModel, UnityAction onHideAction = null)
        {
            // Show only forwards the model to Init.
            Init(viewModel);
        }
        public override void Close()
        {
			// Restores the positions and the middle scale recorded by the last Appear before the
			// base Close runs.
			_topPartTransform.position = _topStartPosition;

            if (_middlePartTransform != null)
            {
                _middlePartTransform.position = _middleStartPosition;
                _middlePartTransform.localScale = _middleStartScale;
            }

            if (_bottomPartTransform != null)
            {
                _bottomPartTransform.position = _bottomStartPosition;
			}
            base.Close();
        }

		/// <summary>
		/// Left empty; start positions are recorded in Appear instead.
		/// </summary>
		protected override void InitStartPosition()
        {
            
        }

        public override void Appear()
        {
            _topStartPosition = _topPartTransform.position;
            _topLocalPosition = _topPartTransform.localPosition;

            // Shrinks the part to 0.001 so the show tween grows it from almost nothing.
            _topPartTransform.localScale = Vector3.one * 0.001f;

            if (_middlePartTransform != null)
            {
                _middleStartScale = _middlePartTransform.localScale;
                _middleStartPosition = _middlePartTransform.position;

                _middleStartScale = _middlePartTransform.localScale;
                _middlePartTransform.localScale = Vector3.one * 0.001f;

                // The middle part stays inactive until AnimateWindowShow switches it on.
                _middlePartTransform.gameObject.SetActive(false);
            }

            if (_bottomPartTransform != null)
            {
                _bottomStartPosition = _bottomPartTransform.position;
                _bottomLocalPosition = _bottomPartTransform.localPosition;

                _bottomPartTransform.localScale = Vector3.one * 0.001f;
            }

            _backColor.a = 0;
            _glowParticles.gameObject.SetActive(false);

            StartCoroutine(AnimateWindowShow());
        }

        public override IEnumerator AnimateWindowShow()
        {
            _topPartTransform.gameObject.SetActive(true);

            if (_bottomPartTransform != null)
            {
                _bottomPartTransform.gameObject.SetActive(true);
            }

            _glowParticles.gameObject.SetActive(true);

            // Running tweens are killed first so that a repeated show does not fight an earlier
            // tween.
            Go.killAllTweensWithTarget(_topPartTransform);

            if (_middlePartTransform != null)
            {
                _middlePartTransform.gameObject.SetActive(true);
                Go.killAllTweensWithTarget(_middlePartTransform);
            }

            if (_bottomPartTransform != null)
            {
                Go.killAllTweensWithTarget(_bottomPartTransform);
            }

            Go.to(_topPartTransform, 0.5f, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.BackOut));

            if (_bottomPartTransform != null)
            {
                Go.to(_bottomPartTransform, 0.5f, new GoTweenConfig().scale(Vector3.one).setEaseType(GoEaseType.BackOut));
            }

            if (_middlePartTransform != null)
            {
                // The middle part grows back to its recorded scale, not to Vector3.one.
                Go.to(_middlePartTransform, 0.5f,
                    new GoTweenConfig().scale(_middleStartScale).setEaseType(GoEaseType.BackOut));
            }

            // The wait matches the 0.5-second tweens, so AppearComplete runs once they end.
            yield return new WaitForSeconds(0.5f);

            AppearComplete();
        }

        public override void Hide()
        {
            // Runs as a coroutine, so the popup must still be active when Hide is called.
            StartCoroutine(AnimateWindowHide());
        }

        public override IEnumerator AnimateWindowHide()
        {
            _glowParticles.gameObject.SetActive(false);
            Go.killAllTweensWithTarget(_topPartTransform);

            if (_middlePartTransform != null)
            {
                Go.killAllTweensWithTarget(_middlePartTransform);
            }

            if (_bottomPartTransform != null)
            {
                Go.killAllTweensWithTarget(_bottomPartTransform);
            }

            // The top part moves up 25 local units, the bottom moves down 20, and the middle
            // shrinks to 0.01.
            Go.to(_topPartTransform, 0.5f,
                new GoTweenConfig().localPosition(new Vector3(_topLocalPosition.x, _topLocalPosition.y + 25f, _topLocalPosition.z))
                    .setEaseType(GoEaseType.BackInOut));

            if (_bottomPartTransform != null)
            {
                Go.to(_bottomPartTransform, 0.5f,
                    new GoTweenConfig().localPosition(
                        new Vector3(_bottomLocalPosition.x, _bottomLocalPosition.y - 20f, _bottomLocalPosition.z))
                        .setEaseType(GoEaseType.BackInOut));
            }

            if (_middlePartTransform != null)
            {
                Go.to(_middlePartTransform, 0.5f,
                    new GoTweenConfig().scale(new Vector3(0.01f, 0.01f, 0.01f)).setEaseType(GoEaseType.BackIn));
            }

            yield return new WaitForSeconds(0.5f);

            // Positions are restored after the popup is deactivated, so the next Appear records
            // the original layout again.
            gameObject.SetActive(false);
			_topPartTransform.position = _topStartPosition;
			

            if (_middlePartTransform!= null)
            {
                _middlePartTransform.position = _middleStartPosition;
                _middlePartTransform.localScale = _middleStartScale;
            }

            if (_bottomPartTransform != null)
            {
                _bottomPartTransform.position = _bottomStartPosition;
            }

            // Tells listeners that hiding has finished.
            InvokeOnHideViewComplete(this);
        }

        public Transform TopPartTransform { get {return _topPartTransform; } }

        /// <summary>
        /// Maps the four card colors to the matching Unity color; any other value leaves _backColor
        /// as it was.
        /// </summary>
        protected void SelctAnimColor(Motor.Shared.Enums.ColorType colorType)
        {
			switch (colorType)
			{
				case Motor.Shared.Enums.ColorType.Blue:
					_backColor = Color.blue;
					break;
				case Motor.Shared.Enums.ColorType.Green:
					_backColor = Color.green;
					break;
				case Motor.Shared.Enums.ColorType.Red:
					_backColor = Color.red;
					break;
				case Motor.Shared.Enums.ColorType.Yellow:
					_backColor = Color.yellow;
					break;
			}
        }

        public override void AppearComplete()
        {
            base.AppearComplete();
            // Closing becomes possible only once the show animation has finished.
            _closeButton.enabled = true;
        }
    }
}
