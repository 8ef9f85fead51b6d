/*
 * Slides a label into view at its local origin with an eased tween, and only after that tween
 * completes does it listen to the go-to-upgrade button. A click on that button fires OnBtnClick
 * once and slides the label down to the _moveStep offset. OnDisable unhooks both handlers and
 * snaps the label to that hidden offset, so the next Show always animates in from the same place.
 */
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
	public class UpgradeEvolveLevelLabel : MonoBehaviour
	{
		#region Inspector variables

		[SerializeField] private Transform _transform;
		[SerializeField] private tk2dUIItem _goToUpgradeBtn;
		[SerializeField] private LocalizedText _labelLocalizedText;

		#endregion


		#region Non-inspector variables
		private GoTweenConfig _tween;
		private float _moveBtnTime = 0.5f;
		private float _moveStep = -5f;
		public Signal OnBtnClick = new Signal();
		#endregion

		public void Show(LocalizedTextKey textKey, int levelNeeded)
		{
			_labelLocalizedText.UpdateValue(textKey.ToString(), levelNeeded);
			// Killing running tweens first keeps a pending Show or Hide from fighting this one
			// over the same transform.
			Go.killAllTweensWithTarget(_transform);

			_tween = new GoTweenConfig();
			_tween.localPosition(new Vector3(0f, 0f, 0f));
            _tween.setEaseType(GoEaseType.BackInOut);
			_tween.onCompleteHandler += OnCompleteHandler;
			Go.to(_transform, _moveBtnTime, _tween);
		}

		private void OnCompleteHandler(AbstractGoTween abstractGoTween)
		{
			_tween.onCompleteHandler -= OnCompleteHandler;
			if (_goToUpgradeBtn != null)
			{
				// The click handler is attached only once the slide-in finishes, so the button
				// cannot fire mid-animation.
				_goToUpgradeBtn.OnClick += GoToUpgradeBtnOnOnClick;
			}
		}

		private void GoToUpgradeBtnOnOnClick()
		{
			// One-shot: the handler removes itself, and another completed Show re-attaches it.
			_goToUpgradeBtn.OnClick -= GoToUpgradeBtnOnOnClick;
			if (OnBtnClick != null)
			{
				OnBtnClick.Dispatch();
			}
			Hide();
		}

		public void Hide()
		{
			Go.killAllTweensWithTarget(_transform);
            Go.to(_transform, _moveBtnTime, new GoTweenConfig().localPosition(new Vector3(0f, _moveStep, 0f)).setEaseType(GoEaseType.BackInOut));
		}

		private void OnDisable()
		{
			if (_tween != null)
			{
				_tween.onCompleteHandler -= OnCompleteHandler;
			}
			if (_goToUpgradeBtn != null)
			{
				_goToUpgradeBtn.OnClick -= GoToUpgradeBtnOnOnClick;
			}
			// Resets to the hidden offset (0, -5, 0) so the next Show starts from there.
			_transform.localPosition = new Vector3(0f, _moveStep, 0f);
		}
	}
}
